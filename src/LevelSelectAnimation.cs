/*
 * Runs the level-select screen's entrance animation and any unlock or completion message. After a
 * half-second delay, the bottom bar, then the settings and back buttons, then the watch-ad button
 * slide to fixed local coordinates. Meanwhile the header slides in and, when it lands, brings in
 * the coin and star art and calls PlayFourButtonAnima. That method reads ProfileManager and the
 * flags set by MainGameControl and GameOver to decide which difficulty buttons animate and what
 * the congratulation panel says.
 */
using DG.Tweening;
using UnityEngine;

public class LevelSelectAnimation : MonoBehaviour
{
    public GameObject setting;
    public GameObject back;
    public GameObject bottom;
    public GameObject watchAd;
    public GameObject TopBg;
    public GameObject CoinAnima;
    public GameObject StarAnima;
    public GameObject congrationTips;
    public Animation normalAnima1;
    public Animation normalAnima2;
    public Animation HardAnima1;
    public Animation HardAnima2;
    public Animation ChallengeAnima1;
    public Animation ChallengeAnima2;

    private LevelType selectLevelType;
    private string language;

    private void Start()
    {
        MoveBottom();
        MoveTopAnimation();
    }

    private void MoveTopAnimation()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            TopBg.transform.DOLocalMoveY(15, 0.5f).OnComplete(() =>
            {
                CoinAnima.transform.DOLocalMoveY(0, 0.3f);
                StarAnima.transform.DOLocalMoveY(0, 0.6f);
                PlayFourButtonAnima();
            });
        });
        
    }
    private void PlayFourButtonAnima()
    {
        // Read when the header tween ends, about one second after Start (0.5 s delay plus 0.5 s
        // tween), not when the scene opens.
        selectLevelType = ProfileManager.userProfile.SelectLevelType;
        // The flag is cleared after use, so the unlock animation and message appear only on the
        // first arrival after a forced return. Easy plays no animation but still shows the panel
        // with whatever text it already holds.
        if (MainGameControl.isForceToLevelSelect)
        {
            Debug.Log("MainGameControl.isForceToLevelSelect:" + MainGameControl.isForceToLevelSelect);
            switch (selectLevelType)
            {
                case LevelType.Easy:
                    break;
                case LevelType.Normal:
                    // The same clip name is played on both objects for every difficulty.
                    normalAnima1.Play("NormalAppeared");
                    normalAnima2.Play("NormalAppeared");
                    congrationTips.transform.GetComponent<CongratulationTips>().text = "Unlock Normal difficulty";
                    break;
                case LevelType.Hard:
                    HardAnima1.Play("NormalAppeared");
                    HardAnima2.Play("NormalAppeared");
                    congrationTips.transform.GetComponent<CongratulationTips>().text = "Unlock Hard difficulty";
                    break;
                case LevelType.Challenge:
                    ChallengeAnima1.Play("NormalAppeared");
                    ChallengeAnima2.Play("NormalAppeared");
                    congrationTips.transform.GetComponent<CongratulationTips>().text = "Unlock Challenge difficulty";
                    break;
            }
            congrationTips.SetActive(true);
            congrationTips.transform.Find("Image").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            MainGameControl.isForceToLevelSelect = false;
        }
        // Checked independently of the unlock branch; when both apply, this text replaces the
        // unlock text on the same panel.
        if (GameOver.insance != null &&GameOver.insance.isEndOfTips())
        {
            congrationTips.transform.GetComponent<CongratulationTips>().text = "You have completed all the levels of this difficulty，\n click the difficulty button to try more levels.";
            congrationTips.SetActive(true);
            congrationTips.transform.Find("Image").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }
    }
    private void MoveBottom()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            bottom.transform.DOLocalMoveY(0, 0.5f).OnComplete(() =>
            {
                setting.transform.DOLocalMoveY(27, 0.3f);
                back.transform.DOLocalMoveY(8, 0.6f).OnComplete(() =>
                {
                    watchAd.GetComponent<RectTransform>().localScale = Vector3.one;
                    watchAd.transform.DOLocalMoveX(163, 0.3f);
                });
            });
        });

    }

}
