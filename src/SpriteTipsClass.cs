/*
 * Shows one image whose sprite follows the Status value. Setting Status to 0 or 1 shows the shared
 * background sprite, while 2 through 13 pick one of twelve sprites from the list for spriteStyle,
 * at position Status minus 2. All sprites load from the "UIAtlas" atlas through
 * UISpriteManager.instance.LoadAtlasSprite. When isHide is true, every handled status also
 * disables the image, though the sprite is still swapped. Any value is stored, but a value outside
 * 0 to 13 changes no sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpriteTipsClass : MonoBehaviour {

    public int xPos;
    public int yPos;
    /// <summary>
    /// When true, every handled Status value turns SpiteImage off; nothing in this class turns it
    /// back on.
    /// </summary>
    public bool isHide;
    public GameObject Sprite;
    public Image SpiteImage;

    /// <summary>
    /// This is the backing field for Status. SerializeField lets the Inspector save it, but setting
    /// it there bypasses the Status setter and so swaps no sprite.
    /// </summary>
    [SerializeField]
    int status;

    /// <summary>
    /// This selects which of the six lists ChangeStatusByStyle reads; changing it alone does not
    /// refresh the sprite until Status is set again.
    /// </summary>
    public SpriteStyle spriteStyle;

    const string BlocksAtlas = "UIAtlas";
    /// <summary>
    /// Sprite name used for statuses 0 and 1.
    /// </summary>
    const string BlockBg = "UIAtlas_12";

    /// <summary>
    /// Each style list holds twelve sprite names in status order: position 0 serves Status 2 and
    /// position 11 serves Status 13.
    /// </summary>
    List<string> classicPath = new List<string>() { "UIAtlas_0", "UIAtlas_1", "UIAtlas_2", "UIAtlas_3",
                                                  "UIAtlas_4", "UIAtlas_5", "UIAtlas_6", "UIAtlas_7",
                                                  "UIAtlas_8", "UIAtlas_9", "UIAtlas_10", "UIAtlas_11"};

    List<string> gemstonePath = new List<string>() { "puz_piece_a77", "puz_piece_a78", "puz_piece_a79", "puz_piece_a80",
                                                  "puz_piece_a81", "puz_piece_a82", "puz_piece_a83", "puz_piece_a84",
                                                  "puz_piece_a85", "puz_piece_a86", "puz_piece_a87", "puz_piece_a88"};

    List<string> candyPath = new List<string>() { "puz_piece_a89", "puz_piece_a90", "puz_piece_a91", "puz_piece_a92",
                                                "puz_piece_a93", "puz_piece_a94", "puz_piece_a95", "puz_piece_a96",
                                                "puz_piece_a97", "puz_piece_a98", "puz_piece_a99", "puz_piece_a100"};

    List<string> sparPath = new List<string>() { "puz_piece_a101", "puz_piece_a102", "puz_piece_a103", "puz_piece_a104",
                                                "puz_piece_a105", "puz_piece_a106", "puz_piece_a107", "puz_piece_a108",
                                                "puz_piece_a109", "puz_piece_a110", "puz_piece_a111", "puz_piece_a112"};

    List<string> emotion1Path = new List<string>() { "puz_piece_a113", "puz_piece_a114", "puz_piece_a115", "puz_piece_a116",
                                                    "puz_piece_a117", "puz_piece_a118", "puz_piece_a119", "puz_piece_a120",
                                                    "puz_piece_a121", "puz_piece_a122", "puz_piece_a123", "puz_piece_a124"};

    List<string> emotion2Path = new List<string>() { "puz_piece_a125", "puz_piece_a126", "puz_piece_a127", "puz_piece_a128",
                                                      "puz_piece_a129", "puz_piece_a130", "puz_piece_a131", "puz_piece_a132",
                                                      "puz_piece_a133", "puz_piece_a134", "puz_piece_a135", "puz_piece_a136"};
        
    /// <summary>
    /// Setting Status is how the sprite changes; the getter returns the last value set.
    /// </summary>
    public int Status
    {
        get
        {
            return status;
        }
        set
        {
            // Cases 0 and 1 both show BlockBg, cases 2 to 13 pass to ChangeStatusByStyle, and any
            // other value skips the switch.
            switch (value)
            {
                case 0:
                    if(isHide)
                    {
                        // Turning the image off does not stop the sprite swap below, so the
                        // matching sprite is already in place if the image is enabled again later.
                        SpiteImage.enabled = false;
                    }
                    SpiteImage.overrideSprite = UISpriteManager.instance.LoadAtlasSprite(BlocksAtlas, BlockBg);
                    break;
                case 1:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    SpiteImage.overrideSprite = UISpriteManager.instance.LoadAtlasSprite(BlocksAtlas, BlockBg);
                    break;
                case 2:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    // The style and value are passed on unchanged; for example, value 2 with
                    // Classic shows "UIAtlas_0".
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 3:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 4:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 5:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 6:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 7:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 8:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 9:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 10:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 11:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 12:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
                case 13:
                    if(isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    ChangeStatusByStyle(spriteStyle, value);
                    break;
            }

            // The value is stored after the switch whatever it is, so a value such as 14 is kept
            // while the image keeps its previous sprite.
            status = value;
        }
    }

    /// <summary>
    /// Maps num to a list position by subtracting 2; for example, Candy with num 5 gives
    /// candyPath[3], which is "puz_piece_a92".
    /// </summary>
    void ChangeStatusByStyle(SpriteStyle style, int num)
    {
        string path = string.Empty;
        switch(style)
        {
            case SpriteStyle.Classic:
                path = classicPath[num - 2];
                break;
            case SpriteStyle.Gemstone:
                path = gemstonePath[num - 2];
                break;
            case SpriteStyle.Candy:
                path = candyPath[num - 2];
                break;
            case SpriteStyle.Spar:
                path = sparPath[num - 2];
                break;
            case SpriteStyle.Emotion1:
                path = emotion1Path[num - 2];
                break;
            case SpriteStyle.Emotion2:
                path = emotion2Path[num - 2];
                break;
        }
        // The atlas is always "UIAtlas"; only the sprite name depends on the style.
        SpiteImage.overrideSprite = UISpriteManager.instance.LoadAtlasSprite(BlocksAtlas, path);
    }
}
