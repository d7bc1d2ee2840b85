/*
 * Backs the theme panel. Closed plays a click, shrinks themeBg to zero over 0.3 seconds and
 * deactivates the panel when the shrink ends. RefreshUI reads the saved cell style and, only if
 * that style's item is unlocked, gives its image OnSprite and the five others OffSprite. Cover's
 * Escape handling calls Closed while the panel is active.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class ThemeSettings : MonoBehaviour {

    /// <summary>
    /// This is the tweened background; the GameObject holding this component is the panel that
    /// Closed deactivates.
    /// </summary>
    public Transform themeBg;

    /// <summary>
    /// Needs at least six images, one per style in the order Classic, Gemstone, Candy, Spar,
    /// Emotion1, Emotion2, each with a themeItem on its parent.
    /// </summary>
    public Image[] onOffImages;

    /// <summary>
    /// RefreshUI overwrites this from the saved profile.
    /// </summary>
    public SpriteStyle style;

    public Sprite OnSprite;
    public Sprite OffSprite;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Closed()
    {
        SoundController.Sound.ButtonClick ();
        // Deactivation waits for OnComplete, so the panel stays active, and Escape still sees it
        // open, during the 0.3 second shrink.
        themeBg.DOScale (Vector3.zero, 0.3f).SetEase (Ease.InBack).OnComplete (() => {
            gameObject.SetActive (false);
        });
    }

    public void RefreshUI()
    {
        // The profile is read on every call, so a value set on style beforehand has no effect on
        // the result.
        style = ProfileManager.userProfile.SelectCellStyle;

        // Each case writes all six images, so after refreshing an unlocked style exactly one image
        // shows OnSprite.
        switch(style)
        {
            case SpriteStyle.Classic:
                // If the selected style's item is locked, no image changes; for example, a profile
                // set to Candy with item 2 locked leaves all six marks as they were.
                if (onOffImages [0].transform.parent.GetComponent<themeItem> ().isUnlock) {
                    onOffImages [0].overrideSprite = OnSprite;
                    onOffImages [1].overrideSprite = OffSprite;
                    onOffImages [2].overrideSprite = OffSprite;
                    onOffImages [3].overrideSprite = OffSprite;
                    onOffImages [4].overrideSprite = OffSprite;
                    onOffImages [5].overrideSprite = OffSprite;
                }
                break;
            case SpriteStyle.Gemstone:
                if (onOffImages [1].transform.parent.GetComponent<themeItem> ().isUnlock) {
                    onOffImages [0].overrideSprite = OffSprite;
                    onOffImages [1].overrideSprite = OnSprite;
                    onOffImages [2].overrideSprite = OffSprite;
                    onOffImages [3].overrideSprite = OffSprite;
                    onOffImages [4].overrideSprite = OffSprite;
                    onOffImages [5].overrideSprite = OffSprite;
                }
                break;
            case SpriteStyle.Candy:  
                if (onOffImages [2].transform.parent.GetComponent<themeItem> ().isUnlock) {
                    onOffImages [0].overrideSprite = OffSprite;
                    onOffImages [1].overrideSprite = OffSprite;
                    onOffImages [2].overrideSprite = OnSprite;
                    onOffImages [3].overrideSprite = OffSprite;
                    onOffImages [4].overrideSprite = OffSprite;
                    onOffImages [5].overrideSprite = OffSprite;
                }
                break;
            case SpriteStyle.Spar:
                if (onOffImages [3].transform.parent.GetComponent<themeItem> ().isUnlock) {
                    onOffImages [0].overrideSprite = OffSprite;
                    onOffImages [1].overrideSprite = OffSprite;
                    onOffImages [2].overrideSprite = OffSprite;
                    onOffImages [3].overrideSprite = OnSprite;
                    onOffImages [4].overrideSprite = OffSprite;
                    onOffImages [5].overrideSprite = OffSprite;
                }
                break;
            case SpriteStyle.Emotion1:
                if (onOffImages [4].transform.parent.GetComponent<themeItem> ().isUnlock) {
                    onOffImages [0].overrideSprite = OffSprite;
                    onOffImages [1].overrideSprite = OffSprite;
                    onOffImages [2].overrideSprite = OffSprite;
                    onOffImages [3].overrideSprite = OffSprite;
                    onOffImages [4].overrideSprite = OnSprite;
                    onOffImages [5].overrideSprite = OffSprite;
                }
                break;
            case SpriteStyle.Emotion2:
                if (onOffImages [5].transform.parent.GetComponent<themeItem> ().isUnlock) {
                    onOffImages [0].overrideSprite = OffSprite;
                    onOffImages [1].overrideSprite = OffSprite;
                    onOffImages [2].overrideSprite = OffSprite;
                    onOffImages [3].overrideSprite = OffSprite;
                    onOffImages [4].overrideSprite = OffSprite;
                    onOffImages [5].overrideSprite = OnSprite;
                }
                break;
        }
    }

}
