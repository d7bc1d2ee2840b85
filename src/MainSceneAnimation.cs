/*
 * On start, slides the top and bottom bars to their resting local Y positions. When each bar
 * arrives, its buttons or counters tween into place with different durations, so they land one
 * after another.
 */
using UnityEngine;
using DG.Tweening;

public class MainSceneAnimation : MonoBehaviour
{
    public GameObject bottom;
    public GameObject setting;
    public GameObject back;
    public GameObject restart;
    public GameObject tips;
    public GameObject top;
    public GameObject coin;
    public GameObject star;

    // Use this for initialization
    void Start()
    {
        MoveTopbar();
        MoveBottombar();
    }

    void MoveBottombar()
    {
        // The child tweens start in OnComplete, so they move only after the bar has finished
        // moving.
        bottom.transform.DOLocalMoveY(0, 0.5f).OnComplete(delegate()
        {
            setting.transform.DOLocalMoveY(43, 0.2f);
            back.transform.DOLocalMoveY(24, 0.4f);
            restart.transform.DOLocalMoveY(22, 0.5f);
            tips.transform.DOLocalMoveY(38, 0.6f);
        });
    }

    void MoveTopbar()
    {
        top.transform.DOLocalMoveY(29.8f, 0.5f).OnComplete(delegate()
        {
            coin.transform.DOLocalMoveY(14, 0.3f);
            star.transform.DOLocalMoveY(14, 0.6f);
        });
    }
}
