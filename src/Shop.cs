/*
 * Shop panel that mirrors the player's coin and tip counts every frame and closes by shrinking its
 * background before deactivating itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{

    public Text coinsCount;
    public Text TipsCount;
    public Transform ChildBG;
    private static int score = 0;
    private float scroreView;
    public Button closeBtn;
    void Start()
    {
        closeBtn.onClick.AddListener(Close);
        // Close runs on click, while the button sound plays on pointer down through
        // EventTriggerListener, so both fire for a single press.
        EventTriggerListener.Get(closeBtn.gameObject).onDown += OnButtonCloick;
    }

    private void OnButtonCloick(GameObject go)
    {
        SoundController.Sound.ButtonClick();
    }

    // Update is called once per frame
    void Update()
    {
        coinsCount.text = ProfileManager.userProfile.Coins.ToString();
        TipsCount.text = ProfileManager.userProfile.Tips.ToString();
    }
    public void Close()
    {
        ChildBG.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

}
