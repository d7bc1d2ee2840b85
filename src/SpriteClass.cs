/*
 * Keeps one board cell's state code and makes its Image match it. Setting Status picks a sprite:
 * codes 0 and 1 show the shared background sprite, and codes 2 to 13 look up a sprite name in the
 * list for the current spriteStyle. The isLock and isHide flags can block or blank that change.
 * Update runs the mapping backwards while the object sits under "Map", turning the name of the
 * shown sprite into ColorStatus. Both directions rely on the same six twelve-entry name lists and
 * on an offset of two between a code and its list index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SpriteClass : MonoBehaviour
{
    public int xPos;
    public int yPos;
    public GameObject Sprite;
    public Image SpiteImage;
    public bool isCellIn = false;
    //是否处于砖石上，不用判定，初始为false
    public bool isLock = false;
    //是否处于锁住的状态,默认为false
    public bool isHide = false;
    //是否是hide，默认为false
    public int ColorStatus;

    public PosType SpritePos;

    /// <summary>
    /// Backing value of Status. A value set in the inspector is stored without running the setter,
    /// so the image does not change until Status is assigned in code.
    /// </summary>
    [SerializeField]
    private int status;
    //{
    //0：空的，砖石，可销毁，下落路线上的，hold，chest,大招水晶
    //1：琥珀砖石可销毁下落路线上的hold
    //2,3,4,5,6,7,8,9各种颜色的块可销毁可下落的方块
    //10十字块可销毁可下落的方块
    //11,12,13各种花的方块可下落的
    //}

    public int Status
    {
        get
        {
            return status;
        }
        set
        {
            // Every case from 0 to 13 repeats the same two checks: a hidden cell gets its Image
            // disabled, and only a cell that is neither locked nor hidden gets a new sprite.
            // Nothing here enables the Image again, so clearing isHide later does not show it. A
            // value outside 0 to 13 matches no case, so the image is left as it is, but the value
            // is still stored below.
            switch (value)
            {
                // Codes 0 and 1 show the background sprite BlockBg rather than a colour from the
                // style lists.
                case 0:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        SpiteImage.overrideSprite = UISpriteManager.instance.LoadAtlasSprite(BlocksAtlas, BlockBg);
                    }

                    break;
                case 1:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        SpiteImage.overrideSprite = UISpriteManager.instance.LoadAtlasSprite(BlocksAtlas, BlockBg);
                    }
                    break;
                // Codes 2 to 13 pass the code itself to ChangeStatusByStyle, which subtracts 2 to
                // index the twelve-entry list, e.g. 2 gives entry 0 and 13 gives entry 11.
                case 2:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 3:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 4:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }

                    break;
                case 5:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 6:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 7:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 8:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 9:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 10:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 11:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 12:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }
                    break;
                case 13:
                    if (isHide)
                    {
                        SpiteImage.enabled = false;
                    }
                    if (!isLock && !isHide)
                    {
                        ChangeStatusByStyle(spriteStyle, value);
                    }

                    break;
            }
            // The value is stored after the visuals and whether or not the cell was locked or
            // hidden, so Status can differ from the sprite on screen, and ColorStatus follows the
            // sprite, not this value.
            status = value;
        }
    }


    /// <summary>
    /// Only a cell whose parent is the object named Map recomputes ColorStatus. It looks that
    /// object up by name on every frame.
    /// </summary>
    void Update()
    {
        if (transform.parent == GameObject.Find("Map").transform)
        {
            ColorStatus = confirmColorStatus(spriteStyle);
        }
    }

    /// <summary>
    /// Inverts ChangeStatusByStyle: it finds the current override sprite's name in the style's list
    /// and adds 2, so in Classic "UIAtlas_3" gives 3 + 2 = 5. A name not in the list, such as the
    /// background "UIAtlas_12", makes IndexOf return -1 and the result 1. A style with no case
    /// returns 0. It reads overrideSprite.name, so an override sprite must already be set.
    /// </summary>
    private int confirmColorStatus(SpriteStyle style)
    {
        int chinaColorStatus = 0;
        string name = SpiteImage.overrideSprite.name;
        switch (style)
        {
            case SpriteStyle.Classic:
                chinaColorStatus = classicPath.IndexOf(name) + 2;
                break;
            case SpriteStyle.Gemstone:
                chinaColorStatus = gemstonePath.IndexOf(name) + 2;
                break;
            case SpriteStyle.Candy:
                chinaColorStatus = candyPath.IndexOf(name) + 2;
                break;
            case SpriteStyle.Spar:
                chinaColorStatus = sparPath.IndexOf(name) + 2;
                break;
            case SpriteStyle.Emotion1:
                chinaColorStatus = emotion1Path.IndexOf(name) + 2;
                break;
            case SpriteStyle.Emotion2:
                chinaColorStatus = emotion2Path.IndexOf(name) + 2;
                break;
            default:
                break;
        }
        return chinaColorStatus;
    }

    //传入2，如果需要改变的就是2，传入3，如果需要改变的就是3，。。。。。按照相应的花色改变
    private void ChangeStatusByStyle(SpriteStyle style, int num)
    {
        // If the style has no case, path stays empty and is still passed to the sprite loader.
        string path = string.Empty;
        switch (style)
        {
            case SpriteStyle.Classic:
                // num must be 2 to 13. Any other value falls outside the twelve entries, and the
                // List indexer throws.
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
        SpiteImage.overrideSprite = UISpriteManager.instance.LoadAtlasSprite(BlocksAtlas, path);
    }
    /// <summary>
    /// Every block sprite, the background included, is loaded by name from this one atlas.
    /// </summary>
    private const string BlocksAtlas = "UIAtlas";
    private const string BlockBg = "UIAtlas_12";

    //普通风格花色集合
    private List<string> classicPath = new List<string>() { "UIAtlas_0", "UIAtlas_1", "UIAtlas_2", "UIAtlas_3", "UIAtlas_4", "UIAtlas_5", "UIAtlas_6", "UIAtlas_7", "UIAtlas_8", "UIAtlas_9", "UIAtlas_10", "UIAtlas_11" };
    //宝石风格花色集合
    private List<string> gemstonePath = new List<string>() { "puz_piece_a77", "puz_piece_a78", "puz_piece_a79", "puz_piece_a80", "puz_piece_a81", "puz_piece_a82", "puz_piece_a83", "puz_piece_a84", "puz_piece_a85", "puz_piece_a86", "puz_piece_a87", "puz_piece_a88" };
    //糖果风格花色集合
    private List<string> candyPath = new List<string>() { "puz_piece_a89", "puz_piece_a90", "puz_piece_a91", "puz_piece_a92", "puz_piece_a93", "puz_piece_a94", "puz_piece_a95", "puz_piece_a96", "puz_piece_a97", "puz_piece_a98", "puz_piece_a99", "puz_piece_a100" };
    //火花风格花色集合
    private List<string> sparPath = new List<string>() { "puz_piece_a101", "puz_piece_a102", "puz_piece_a103", "puz_piece_a104", "puz_piece_a105", "puz_piece_a106", "puz_piece_a107", "puz_piece_a108", "puz_piece_a109", "puz_piece_a110", "puz_piece_a111", "puz_piece_a112" };
    //表情1风格花色集合
    private List<string> emotion1Path = new List<string>() { "puz_piece_a113", "puz_piece_a114", "puz_piece_a115", "puz_piece_a116", "puz_piece_a117", "puz_piece_a118", "puz_piece_a119", "puz_piece_a120", "puz_piece_a121", "puz_piece_a122", "puz_piece_a123", "puz_piece_a124" };
    //表情2风格花色集合
    private List<string> emotion2Path = new List<string>() { "puz_piece_a125", "puz_piece_a126", "puz_piece_a127", "puz_piece_a128", "puz_piece_a129", "puz_piece_a130", "puz_piece_a131", "puz_piece_a132", "puz_piece_a133", "puz_piece_a134", "puz_piece_a135", "puz_piece_a136" };
    /// <summary>
    /// Selects the list that both ChangeStatusByStyle and confirmColorStatus use. Changing it does
    /// not redraw the cell until Status is set again, and in the meantime Update looks up the old
    /// sprite name in the new list.
    /// </summary>
    public SpriteStyle spriteStyle;
    private GameState gameState;
}
