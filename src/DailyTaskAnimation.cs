/*
 * Slides the daily-task screen's bars, buttons and header art into place after a half-second
 * delay, using the world positions of marker objects as targets. Start caches those positions
 * first. Two independent tween chains then run: the bottom bar, then the settings and back
 * buttons, then the watch-ad button; and the header background, then the coin and star art.
 */
using DG.Tweening;
using UnityEngine;

public class DailyTaskAnimation : MonoBehaviour
{
    public GameObject settingsInit;
    public GameObject setting;
    public GameObject backInit;
    public GameObject back;
    public GameObject bottomInit;
    public GameObject bottom;
    public GameObject watchAd;
    public GameObject watchAdPos;
    /// <summary>
    /// Targets are cached once in Start, so moving the marker objects later does not change where
    /// the tweens end.
    /// </summary>
    private Vector3 settingsInitPos;
    private Vector3 backInitPos;
    private Vector3 bottomInitPos;
    private Vector3 watchAdInitPos;
    public GameObject TopBg;
    public GameObject TopBgPos;
    public GameObject CoinAnima;
    public GameObject CoinAnimaPos;
    public GameObject StarAnima;
    public GameObject StarAnimaPos;

    private Vector3 TopBgInit;
    private Vector3 CoinAnimaInit;
    private Vector3 StarAnimaInit;
    public GameObject congrationTips;

    private void Start()
    {
        settingsInitPos = settingsInit.transform.position;
        backInitPos = backInit.transform.position;
        bottomInitPos = bottomInit.transform.position;
        watchAdInitPos = watchAdPos.transform.position;
        TopBgInit = TopBgPos.transform.position;
        CoinAnimaInit = CoinAnimaPos.transform.position;
        StarAnimaInit = StarAnimaPos.transform.position;

        MoveBottom();
        MoveTopAnimation();
    }

    private void MoveTopAnimation()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            TopBg.transform.DOMoveY(TopBgInit.y, 0.5f).OnComplete(() =>
            {
                CoinAnima.transform.DOMoveY(CoinAnimaInit.y, 0.3f);
                StarAnima.transform.DOMoveY(StarAnimaInit.y, 0.6f);
            });
        });
    }

    private void MoveBottom()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            bottom.transform.DOMoveY(bottomInitPos.y, 0.5f).OnComplete(() =>
            {
                setting.transform.DOMoveY(settingsInitPos.y, 0.3f);
                back.transform.DOMoveY(backInitPos.y, 0.6f).OnComplete(() =>
                {
                    // The watch-ad button is rescaled to one only after the back button has
                    // arrived, and then slides in along X only.
                    watchAd.GetComponent<RectTransform>().localScale = Vector3.one;
                    watchAd.transform.DOMoveX(watchAdInitPos.x, 0.3f);
                });
            });
        });
    }
}
