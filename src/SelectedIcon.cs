/*
 * Sets a tier button's look: UpdateLevelUI picks one of three sprites by ThreeSelectType, and
 * UpdateUI separately shows or hides the highlight object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The look of a tier button: its highlight, and its locked, unlocked or selected sprite.
/// </summary>
public class SelectedIcon : MonoBehaviour
{
    public GameObject highlight;
    public Sprite lockedSprite;
    public Sprite unlockedSprite;
    public Sprite selectedSprite;

    public void UpdateUI(bool isSelected)
    {
        highlight.SetActive(isSelected);
    }

    public void UpdateLevelUI(ThreeSelectType type)
    {
        // Looked up on each call, so this object must carry an Image.
        Image image = GetComponent<Image>();
        switch (type)
        {
            case ThreeSelectType.Locked:
                // overrideSprite covers the Image's own sprite without replacing it.
                image.overrideSprite = lockedSprite;
                break;
            case ThreeSelectType.Unlocked:
                image.overrideSprite = unlockedSprite;
                break;
            case ThreeSelectType.Selected:
                image.overrideSprite = selectedSprite;
                break;
        }
    }
}
