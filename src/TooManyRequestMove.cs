/*
 * Toast that rises to local y 300 over 1.5 seconds, then destroys itself; Msg is copied to the
 * text every frame, so it can be set after spawning.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TooManyRequestMove : MonoBehaviour {

    public Text message;

    public string Msg;

    // Update is called once per frame
    void Update ()
    {
        message.text = Msg;
    }

    void OnEnable()
    {
        transform.DOLocalMoveY(300, 1.5f)
        .OnComplete(() => {
            Destroy(gameObject);
        });
    }
}
