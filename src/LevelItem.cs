/*
 * Shows one level button on a difficulty page. Init reads the page's level type from root, sizes
 * and sets the displayed number, and compares the profile's progress for that type with LevelIndex
 * to show the level as finished, current or locked. The resulting Unlock flag decides whether a
 * click stores the choice in the profile and loads the Loading scene toward Main, or only plays a
 * refusal sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class LevelItem : MonoBehaviour {

    public Text txt;
    public Image lockedImage;
    public Image bg;
    public Image star;
    /// <summary>
    /// Written by UpdateUI and read by SelectMap, so it reflects progress only as of the last Init.
    /// </summary>
    public bool Unlock;

    public GameObject root;

    /// <summary>
    /// Taken from root's LevelSelectPageView in Init, and stays at the enum default until Init
    /// runs.
    /// </summary>
    private LevelType selecType;


    public Sprite unlockSprite;
    public Sprite NowSprite;
    public Sprite lockedSprite;

    private Button button;

    public GameObject mRootObj;

    /// <summary>
    /// Zero-based, so the player sees LevelIndex + 1.
    /// </summary>
    public int LevelIndex;


	void Start () {
        button = GetComponent<Button>();
        button.onClick.AddListener(SelectMap);
	}
    

    public void Init()
    {
        selecType = root.GetComponent<LevelSelectPageView>().LevelSelectType;
        string temp = (LevelIndex + 1).ToString();

        char[] arr = temp.ToArray();

        // The digit count of the shown number picks the font size. For example, LevelIndex 9 shows
        // "10" and gets size 30. Four or more digits keep the current size.
        if (arr.Length == 1)
        {
            txt.fontSize = 35;
        }
        else if (arr.Length == 2)
        {
            txt.fontSize = 30;
        }
        else if (arr.Length == 3)
        {
            txt.fontSize = 27;
        }
        txt.text = (LevelIndex + 1).ToString();
        bg.overrideSprite = lockedSprite;
 
       UpdateUI();
    }

  
    private void UpdateUI()
    {
        // Progress equal to LevelIndex marks the current level, greater marks a finished one with
        // a star, and smaller locks it. With progress 5, items 0 to 4 are starred, 5 is current
        // and 6 onward are locked.
        if (GetLevelBySelectType(selecType) == LevelIndex)
        {
            lockedImage.gameObject.SetActive(false);
            bg.overrideSprite = NowSprite;
            star.gameObject.SetActive(false);
            txt.enabled = true;
            Unlock = true;
        }
        else if (GetLevelBySelectType(selecType) > LevelIndex)
        {

            lockedImage.gameObject.SetActive(false);
            bg.overrideSprite = unlockSprite;
            star.gameObject.SetActive(true);
            txt.enabled = true;
            Unlock = true;
        }
        else
        {
            lockedImage.gameObject.SetActive(true);
            txt.enabled = false;
            bg.overrideSprite = lockedSprite;
            star.gameObject.SetActive(false);
            Unlock = false;
        }
    }

    public void SelectMap()
    {
        if(Unlock)
        {
            SoundController.Sound.ButtonClick();
            ProfileManager.userProfile.SelectLevelType = selecType;
            ProfileManager.userProfile.SelectMap = LevelIndex;
            ProfileManager.userProfile.SelectGameType = GameType.NormalLevel;
            // LoadScene completes on the next frame, so the assignment right after it still
            // happens before the Loading scene starts.
            SceneManager.LoadScene("Loading");
            Loading.LoadScene = "Main";

        }
        else
        {
            SoundController.Sound.ClickNot();
        }
    }

    
    private void  OnButtonClick(GameObject go)
    {
        if (Unlock)
        {
            SoundController.Sound.ButtonClick();
        }
        else
        {
            SoundController.Sound.ClickNot();
        }
    }

    private int GetLevelBySelectType(LevelType type)
    {
        switch(type)
        {
            case LevelType.Easy:
                return ProfileManager.userProfile.EasyLevel;
            case LevelType.Normal:
                return ProfileManager.userProfile.NormalLevel;
            case LevelType.Hard:
                return ProfileManager.userProfile.HardLevel;
            case LevelType.Challenge:
                return ProfileManager.userProfile.ChallengeLevel;

            // Any unlisted type falls back to Easy progress.
            default :
                  return ProfileManager.userProfile.EasyLevel;
                   
        }
    }
 
   

    


}
