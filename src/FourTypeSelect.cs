/*
 * Drives a four-tab difficulty picker in which each button shows its own panel and hides the other
 * three, and the second, third and fourth buttons are locked or unlocked from flags in the user
 * profile. On Start it first raises those flags from saved progress, then attaches click handlers
 * and a press-down sound, and then restores the highlight for the saved level type. The code
 * treats index 0 as Easy, 1 as Normal, 2 as Hard and 3 as Challenge in both arrays, which must
 * stay parallel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FourTypeSelect : MonoBehaviour {
    /// <summary>
    /// Only one panel is visible at a time, and the panel at index i belongs to
    /// fourSelectButton[i]. Each panel needs a LevelSelectPageView so InitFourBtnUI can match it
    /// against the saved type.
    /// </summary>
    public GameObject[] FourTypePanel;

    /// <summary>
    /// Each element needs Button and SelectedIcon components, and the array must hold at least
    /// four, because Start and the handlers index 0 to 3 directly.
    /// </summary>
    public GameObject[] fourSelectButton;

    void  Start()
    {
        // Runs before any UI update so that buttons show the flags just earned from progress.
        InitUnlockLevel();

        fourSelectButton[0].GetComponent<Button>().onClick.AddListener(EasyOnclick);
        fourSelectButton[1].GetComponent<Button>().onClick.AddListener(NormalOnClick);
        fourSelectButton[2].GetComponent<Button>().onClick.AddListener(HardOnClick);
        fourSelectButton[3].GetComponent<Button>().onClick.AddListener(ChallengeOnClick);

        for (int i = 0; i < fourSelectButton.Length; i++)
        {
            // The sound is attached to press-down through EventTriggerListener, separately from
            // the onClick handlers above.
            EventTriggerListener.Get(fourSelectButton[i]).onDown += OnButtonClick;
        }

        InitFourBtnUI();
    }

    private void InitFourBtnUI()
    {
        LevelType type = ProfileManager.userProfile.SelectLevelType;
        // Lock states first, so that they do not overwrite the Selected mark set below.
        UpdateFourBtnUI();

        for (int i = 0; i < FourTypePanel.Length; i++)
        {

            // Every button is cleared first, so only the one whose panel type equals the saved
            // SelectLevelType ends up highlighted. If no panel matches, no button is highlighted.
            fourSelectButton[i].GetComponent<SelectedIcon>().UpdateUI(false);
            if (type == FourTypePanel[i].GetComponent<LevelSelectPageView>().LevelSelectType)
            {
                fourSelectButton[i].GetComponent<SelectedIcon>().UpdateUI(true);
                fourSelectButton[i].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Selected);
            }
        }
    }

    /// <summary>
    /// Shows panel 0 and highlights button 0 only. Each of the three handlers below follows the
    /// same pattern for its own index.
    /// </summary>
    public void EasyOnclick()
    {
        FourTypePanel[0].SetActive(true);
        FourTypePanel[1].SetActive(false);
        FourTypePanel[2].SetActive(false);
        FourTypePanel[3].SetActive(false);

        fourSelectButton[0].GetComponent<SelectedIcon>().UpdateUI(true);
        fourSelectButton[1].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[2].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[3].GetComponent<SelectedIcon>().UpdateUI(false);

        // UpdateFourBtnUI must run before the Selected call, because it writes Locked or Unlocked
        // to buttons 1 to 3 and would replace the Selected state if called after it.
        UpdateFourBtnUI();
        fourSelectButton[0].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Selected);

    }

    public void NormalOnClick()
    {
        FourTypePanel[0].SetActive(false);
        FourTypePanel[1].SetActive(true);
        FourTypePanel[2].SetActive(false);
        FourTypePanel[3].SetActive(false);

        fourSelectButton[0].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[1].GetComponent<SelectedIcon>().UpdateUI(true);
        fourSelectButton[2].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[3].GetComponent<SelectedIcon>().UpdateUI(false);

        UpdateFourBtnUI();
        // Without the UpdateFourBtnUI call just before this, Normal would keep the Unlocked mark
        // instead of Selected.
        fourSelectButton[1].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Selected);
    }
    public void HardOnClick()
    {
        FourTypePanel[0].SetActive(false);
        FourTypePanel[1].SetActive(false);
        FourTypePanel[2].SetActive(true);
        FourTypePanel[3].SetActive(false);

        fourSelectButton[0].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[1].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[2].GetComponent<SelectedIcon>().UpdateUI(true);
        fourSelectButton[3].GetComponent<SelectedIcon>().UpdateUI(false);

        UpdateFourBtnUI();
        fourSelectButton[2].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Selected);
    }

    public void ChallengeOnClick()
    {
        FourTypePanel[0].SetActive(false);
        FourTypePanel[1].SetActive(false);
        FourTypePanel[2].SetActive(false);
        FourTypePanel[3].SetActive(true);

        fourSelectButton[0].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[1].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[2].GetComponent<SelectedIcon>().UpdateUI(false);
        fourSelectButton[3].GetComponent<SelectedIcon>().UpdateUI(true);

        UpdateFourBtnUI();
        // Challenge is marked Selected only after the lock refresh for the same reason.
        fourSelectButton[3].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Selected);
    }

    private void OnButtonClick( GameObject go)
    {
        // Plays on every press with no lock check.
        SoundController.Sound.ButtonClick();
    }

    void  Update()
    {

    }

    /// <summary>
    /// Touches only indices 1 to 3. The Easy button's interactable and level state are never
    /// changed here.
    /// </summary>
    private void UpdateFourBtnUI()
    {
        //normal
        if (!isUnlockNormalLevel())
        {
            // A locked button also stops taking clicks, so its onClick handler cannot run.
            fourSelectButton[1].GetComponent<Button>().interactable = false;
            fourSelectButton[1].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Locked);
        }
        else
        {
            fourSelectButton[1].GetComponent<Button>().interactable = true;
            fourSelectButton[1].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Unlocked);
        }

        //hard
        if (!isUnlockHardLevel())
        {
            fourSelectButton[2].GetComponent<Button>().interactable = false;
            fourSelectButton[2].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Locked);
        }
        else
        {
            fourSelectButton[2].GetComponent<Button>().interactable = true;
            fourSelectButton[2].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Unlocked);
        }

        //challenge
        if (!isUnlockChallengeLevel())
        {
            fourSelectButton[3].GetComponent<Button>().interactable = false;
            fourSelectButton[3].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Locked);
        }
        else
        {
            fourSelectButton[3].GetComponent<Button>().interactable = true;
            fourSelectButton[3].GetComponent<SelectedIcon>().UpdateLevelUI(ThreeSelectType.Unlocked);
        }

    }

    /// <summary>
    /// Returns true only for a flag value of exactly 1. A value of 0, 2 or anything else reads as
    /// locked, and the three checks below follow the same rule.
    /// </summary>
    private bool isUnlockEasyLevel()
    {
        int EasyLevel = ProfileManager.userProfile.UnlockEasyLevel;
        if (EasyLevel == 1)
        {
            return true;
        }
        return false;
    }

    private bool isUnlockNormalLevel()
    {
        int NormalLevel = ProfileManager.userProfile.UnlockNormalLevel;
        if (NormalLevel == 1)
        {
            return true;
        }
        return false;
    }

    private bool isUnlockHardLevel()
    {
        int HardLevel = ProfileManager.userProfile.UnlockHardLevel;
        if (HardLevel == 1)
        {
            return true;
        }
        return false;
    }

    private bool isUnlockChallengeLevel()
    {
        int ChallengeLevel = ProfileManager.userProfile.UnlockChallengeLevel;
        if (ChallengeLevel == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlocks each next tier once the previous tier's progress exceeds 14. For example, EasyLevel
    /// 15 sets UnlockNormalLevel to 1, while 14 leaves it unchanged. Flags are only raised here,
    /// never cleared, and each check reads its own counter.
    /// </summary>
    private void InitUnlockLevel()
    {
        if (ProfileManager.userProfile.EasyLevel > 14)
        {
            ProfileManager.userProfile.UnlockNormalLevel = 1;
        }
        if (ProfileManager.userProfile.NormalLevel > 14)
        {
            ProfileManager.userProfile.UnlockHardLevel = 1;
        }
        if (ProfileManager.userProfile.HardLevel > 14)
        {
            ProfileManager.userProfile.UnlockChallengeLevel = 1;
        }
    }


}
