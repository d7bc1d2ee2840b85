/*
 * Builds the grid of cells for one level, hides the cells that the level lists, and draws an
 * outline around the cells that stay visible. InitGameMap sets the order of the work. It reads the
 * sizes from GameMapManager, fills Map with clones of BigMap in MapInit, and applies the hidden
 * cells. Only then does it draw the outline, because each outline segment depends on the isHide
 * values of a cell's neighbours. The first Map index is the row and moves down the screen; the
 * second is the column and moves right. So MapWidth counts rows and MapHeight counts columns.
 * Later code asks the grid questions through isFullMap, the guide checks and MapShakeOver.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameMap : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this component's Start has run; if several instances
    /// exist, the last one started is kept.
    /// </summary>
    public static GameMap instance;
    /// <summary>
    /// Prefab cloned once per cell; MapInit fetches SpriteClass and Image from each clone, so the
    /// prefab must carry both.
    /// </summary>
    public GameObject BigMap;

    /// <summary>
    /// HorizontalLine is cloned for top and bottom edges, VerticalLine for left and right edges.
    /// </summary>
    public GameObject HorizontalLine;
    public GameObject VerticalLine;
    /// <summary>
    /// Every outline segment ends up as a child of this object after being placed relative to its
    /// cell.
    /// </summary>
    public GameObject MapOutLine;

    /// <summary>
    /// Indexed [row, column]: consecutive rows sit 42 units apart vertically and consecutive
    /// columns 42 units apart horizontally; allocated in InitGameMap as MapWidth by MapHeight.
    /// </summary>
    public SpriteClass[,] Map;

    /// <summary>
    /// Used directly as a position in GameMapManager.GameMapList, not matched against the parsed
    /// level attribute, so 1 selects the second entry parsed.
    /// </summary>
    public int MapIndex = 1; // 地图登记,从1开始
    public int MapWidth;//地图宽度
    public int MapHeight;//地图高度

    //辅助变量,用于定位
    List<float> xPos = new List<float>();
    /// <summary>
    /// Scratch lists that AdjustGameMapPos clears and refills on each call to find the extremes of
    /// the child positions.
    /// </summary>
    List<float> yPos = new List<float>();

    private int xOffset = 0;
    private int yOffset = 0;

    /// <summary>
    /// Each flag is set to true by its matching guide check below; nothing in this class sets them
    /// back to false.
    /// </summary>
    public bool FirstOver = false;
    public bool SecondOver = false;
    public bool ThridOver = false;
    public bool FourOver = false;

    void Start ()
    {
        instance = this;
    }

    public void InitGameMap()
    {
        GetMapInfo(MapIndex);
        // The array is sized from the values GetMapInfo has just stored, so GetMapInfo must run
        // first.
        Map = new SpriteClass[MapWidth, MapHeight];
        MapInit();
        // Hiding must come after MapInit because it writes into cells that must already exist. It
        // must also come before the outline, so that the neighbour tests see the final isHide
        // values.
        AnalysisHideCellPos(MapIndex);
        DrawMapOutLineAdvanced();
    }

    //判断地图高度是奇数还是偶数
    private bool MapHeigthIsEven(int num)
    {
        if (num % 2 == 0)
            return true;
        return false;
    }

    //初始化地图
    public void MapInit()
    {
        // A 40-unit cell plus a 2-unit gap puts neighbouring cell centres 42 apart;
        // DrawMapOutLineAdvanced repeats these two values and they must stay equal.
        int spriteWidth = 40;//小格子的大小
        int gap = 2;
        // Start at the top-left corner; AdjustGameMapPos recentres the whole grid afterwards.
        int xPosition = -140 +xOffset; //起始位置
        int yPosition = 140 +yOffset; //起始位置

        GameObject temp = null;

        // Every cell of this map gets the cell style currently selected in the user's profile.
        SpriteStyle tempStyle = ProfileManager.userProfile.SelectCellStyle;

        for (int i = 0; i < MapWidth; i++) //行
        {
            for (int j = 0; j < MapHeight; j++) //列
            {
                temp = GameObject.Instantiate(BigMap);
                Map[i, j] = temp.GetComponent<SpriteClass>();
                Map[i, j].Sprite = temp;

                // Appends the row and then the column digits, e.g. cell (2,3) gets "23" added
                // after the clone's name.
                temp.name = temp.name + i.ToString() + j.ToString();
                Map[i, j].SpiteImage = temp.GetComponent<Image>();
                // Parenting to this transform matters, because AdjustGameMapPos later shifts every
                // child of this transform.
                Map[i, j].SpiteImage.transform.SetParent(this.transform);
                Map[i, j].SpiteImage.transform.localPosition = new Vector3(xPosition, yPosition);
                Map[i,j].transform.localScale = new Vector3(1, 1, 1);
                Map[i, j].spriteStyle = tempStyle;
                Map[i, j].Status = 0;

                Map[i,j].xPos = i;
                Map[i, j].yPos = j;

                // Runs before the hidden cells are known, so hidden cells also receive a Left,
                // Middle or Right value.
                JudgSpritePosition(i,j);

                xPosition += spriteWidth + gap;
            }
            // After each row, x rewinds to the left start and y drops by 42, so row i sits at y =
            // 140 - 42*i before centring.
            yPosition -= (spriteWidth + gap);
            xPosition = -140 + xOffset;
        }

        // Centring happens before any outline segment exists; the segments later take their
        // positions from the already centred cells.
        AdjustGameMapPos();
    }

    /// <summary>
    /// Classifies a cell only by its column j against the column count MapHeight; the row i plays
    /// no part. With 4 columns, columns 0 and 1 are Left and 2 and 3 are Right. With 5 columns,
    /// MapHeight/2 is 2, so columns 0 and 1 are Left, column 2 is Middle, and 3 and 4 are Right.
    /// </summary>
    private void JudgSpritePosition(int i,int j)
    {
        if (MapHeigthIsEven(MapHeight))
        {
            if (j + 1 <= MapHeight/2)
                Map[i, j].SpritePos = PosType.Left;
            else
                Map[i, j].SpritePos = PosType.Right;
        }
        else
        {
            if (j + 1 <= MapHeight/2)
                Map[i, j].SpritePos = PosType.Left;
            else if (j == MapHeight/2)
                Map[i, j].SpritePos = PosType.Middle;
            else
                Map[i, j].SpritePos = PosType.Right;
        }
    }

    //推荐的画边框的方式，更准确
    public void DrawMapOutLineAdvanced()
    {
        // With these values each segment sits 20 + 1 + 2 = 23 units from its cell's centre.
        int spriteWidth = 40;
        int gap = 2;

        for (int i = 0; i < MapWidth; i++)
        {
            for (int j = 0; j < MapHeight; j++)
            {
                //只有非隐藏区域需要画线
                if (Map[i, j].isHide == false)
                {
                    // Each side is tested separately: a visible cell gets a segment on a side
                    // where that neighbour is hidden or where the cell lies on the grid edge.
                    DrawLeftSide(spriteWidth, i, j, gap);
                    DrawRightSide(spriteWidth, i, j, gap);
                    DrawTopSide(spriteWidth, i, j, gap);
                    DrawBottomSide(spriteWidth, i, j, gap);
                }
            }
        }
    }

    /// <summary>
    /// Handles the neighbour in column j + 1, using a VerticalLine placed 23 units right of the
    /// cell centre; its length and vertical shift come from the diagonal cells above and below that
    /// neighbour.
    /// </summary>
    void DrawRightSide(int spriteWidth, int i, int j, int gap)
    {
        // Inside the grid, a segment is made only when the right neighbour is hidden.
        if (j + 1 <= MapHeight - 1)
        {
            if (Map[i, j + 1].isHide == true)
            {
                GameObject hLine = GameObject.Instantiate(VerticalLine);
                // Parenting here first lets localPosition be computed as a plain offset from the
                // cell's local position.
                hLine.transform.SetParent(this.transform);

                // Tests the cells at rows i - 1 and i + 1 of column j + 1. Both visible gives
                // length 40, centred. Upper visible and lower hidden or missing gives 43, shifted
                // down 2. Upper hidden or missing and lower visible gives 43, shifted up 2. Any
                // other case, such as both hidden or a single-row map, gives 47, centred.
                if (i - 1 >= 0 && Map[i-1,j+1].isHide ==false && i+1<=MapWidth-1 && Map[i+1, j + 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(spriteWidth, 2);
                    hLine.transform.localPosition = new Vector3(spriteWidth / 2 + 1 + gap, 0, 0) + Map[i, j].transform.localPosition; 
                }
                else if (i - 1 >= 0 && Map[i-1, j + 1].isHide == false && i+1<=MapWidth-1 &&  Map[i + 1, j + 1].isHide == true)
                {
                    // Example: cell (1,2) in a 3-by-4 map, where Map[1,3] and Map[2,3] are hidden
                    // and Map[0,3] is visible, lands here with length 43 at (23, -2) from the cell
                    // centre.
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(spriteWidth / 2 + 1 + gap, -2, 0) + Map[i, j].transform.localPosition;
                }
                else if (i - 1 >= 0 && Map[i-1, j + 1].isHide == true && i+1 <=MapWidth-1 &&  Map[i + 1, j + 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(spriteWidth / 2 + 1 + gap, 2, 0) + Map[i, j].transform.localPosition;
                }
                else if (i - 1 >= 0 && Map[i-1, j + 1].isHide == false && i+1>MapWidth-1)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(spriteWidth / 2 + 1 + gap, -2, 0) + Map[i, j].transform.localPosition;
                }
                else if (i+1<= MapWidth-1 && Map[i+1, j + 1].isHide == false && i-1<0)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(spriteWidth / 2 + 1 + gap, 2, 0) + Map[i, j].transform.localPosition;
                }
                else
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(47, 2);
                    hLine.transform.localPosition = new Vector3(spriteWidth / 2 + 1 + gap, 0, 0) + Map[i, j].transform.localPosition;
                }

                // Converts the segment's world position into MapOutLine's space before
                // re-parenting, so the segment stays where it was placed next to its cell; the
                // scale is then reset to one.
                Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
                hLine.transform.SetParent(MapOutLine.transform);
                hLine.transform.localPosition = point;
                hLine.GetComponent<RectTransform>().localScale = Vector3.one;
            }
        }
        else if (j == MapHeight - 1)
        {
            // A visible cell in the last column always gets a 47-long segment on its right edge,
            // whatever its diagonal neighbours are.
            GameObject hLine = GameObject.Instantiate(VerticalLine);
            hLine.transform.SetParent(this.transform);
            hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(47, 2);
            hLine.transform.localPosition = new Vector3(spriteWidth / 2 + 1 + gap, 0, 0) + Map[i, j].transform.localPosition;
            Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
            hLine.transform.SetParent(MapOutLine.transform);
            hLine.transform.localPosition = point;
            hLine.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Mirror of DrawRightSide for column j - 1: the segment sits 23 units left of the cell centre,
    /// and the same length and shift rules apply to rows i - 1 and i + 1 of that column.
    /// </summary>
    void DrawLeftSide(int spriteWidth, int i, int j, int gap)
    {
        if (j - 1 >= 0)
        {
            if (Map[i, j - 1].isHide == true)
            {
                GameObject hLine = GameObject.Instantiate(VerticalLine);
                hLine.transform.SetParent(this.transform);

                if (i - 1 >= 0 && Map[i - 1, j - 1].isHide == false && i + 1 <= MapWidth - 1 && Map[i + 1, j - 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(spriteWidth, 2);
                    hLine.transform.localPosition = new Vector3(-(spriteWidth / 2 + 1 + gap), 0, 0) + Map[i, j].transform.localPosition;
                }
                else if (i - 1 >= 0 && Map[i - 1, j - 1].isHide == false && i + 1 <= MapWidth - 1 && Map[i + 1, j - 1].isHide == true)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-(spriteWidth / 2 + 1 + gap), -2, 0) + Map[i, j].transform.localPosition;
                }
                else if (i - 1 >= 0 && Map[i - 1, j - 1].isHide == true && i + 1 <= MapWidth - 1 && Map[i + 1, j - 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-(spriteWidth / 2 + 1 + gap), 2, 0) + Map[i, j].transform.localPosition;
                }
                else if (i - 1 >= 0 && Map[i - 1, j - 1].isHide == false && i + 1 > MapWidth - 1)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-(spriteWidth / 2 + 1 + gap), -2, 0) + Map[i, j].transform.localPosition;
                }
                else if (i + 1 <= MapWidth - 1 && Map[i + 1, j - 1].isHide == false && i - 1 < 0)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-(spriteWidth / 2 + 1 + gap), 2, 0) + Map[i, j].transform.localPosition;
                }
                else
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(47, 2);
                    hLine.transform.localPosition = new Vector3(-(spriteWidth / 2 + 1 + gap), 0, 0) + Map[i, j].transform.localPosition;
                }

                Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
                hLine.transform.SetParent(MapOutLine.transform);
                hLine.transform.localPosition = point;
                hLine.GetComponent<RectTransform>().localScale = Vector3.one;
            }
        }
        else if (j == 0)
        {
            // No sizeDelta is set on this path, so the segment keeps the VerticalLine prefab's own
            // size.
            GameObject hLine = GameObject.Instantiate(VerticalLine);
            hLine.transform.SetParent(this.transform);
            hLine.transform.localPosition = new Vector3(-(spriteWidth / 2 + 1 + gap), 0, 0) + Map[i, j].transform.localPosition;
            Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
            hLine.transform.SetParent(MapOutLine.transform);
            hLine.transform.localPosition = point;
            hLine.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Handles the row below (i + 1), using a HorizontalLine placed 23 units below the cell centre;
    /// here the diagonal tests look at columns j - 1 and j + 1 of that row and shift the segment
    /// sideways.
    /// </summary>
    void DrawBottomSide(int spriteWidth, int i, int j, int gap)
    {
        if (i + 1 <= MapWidth - 1)
        {
            if (Map[i + 1, j].isHide == true)
            {
                GameObject hLine = GameObject.Instantiate(HorizontalLine);
                hLine.transform.SetParent(this.transform);

                // Both diagonal cells visible gives length 40. Left visible and right hidden or
                // missing gives 43, shifted right 2. Left hidden or missing and right visible
                // gives 43, shifted left 2. Any other case gives 47.
                if (j - 1 >= 0 && Map[i+1, j - 1].isHide == false && j+1<=MapHeight-1 && Map[i + 1, j + 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(spriteWidth, 2);
                    hLine.transform.localPosition = new Vector3(0, -(spriteWidth / 2 + 1 + gap), 0) + Map[i, j].transform.localPosition;
                }
                else if (j - 1 >= 0 && Map[i+1, j - 1].isHide == false && j+1 <=MapHeight-1 &&  Map[i + 1, j + 1].isHide == true)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(2, -(spriteWidth / 2 + 1 + gap), 0) + Map[i, j].transform.localPosition;
                }
                else if (j - 1 >= 0 && Map[i + 1, j - 1].isHide == true && j + 1 <= MapHeight - 1 && Map[i + 1, j + 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-2, -(spriteWidth / 2 + 1 + gap), 0) + Map[i, j].transform.localPosition;
                }
                else if (j - 1 >= 0 && Map[i + 1, j - 1].isHide == false && j + 1 > MapHeight - 1)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(2, -(spriteWidth / 2 + 1 + gap), 0) + Map[i, j].transform.localPosition;
                }
                else if (j + 1 <= MapHeight - 1 && Map[i + 1, j + 1].isHide == false && j - 1 < 0)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-2, -(spriteWidth / 2 + 1 + gap), 0) + Map[i, j].transform.localPosition;
                }
                else
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(47, 2);
                    hLine.transform.localPosition = new Vector3(0, -(spriteWidth / 2 + 1 + gap), 0) + Map[i, j].transform.localPosition;
                }

                Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
                hLine.transform.SetParent(MapOutLine.transform);
                hLine.transform.localPosition = point;
                hLine.GetComponent<RectTransform>().localScale = Vector3.one;
            }
        }
        else if (i == MapWidth - 1)
        {
            // A visible cell in the last row gets a bottom segment with the HorizontalLine
            // prefab's own size, since no sizeDelta is set here.
            GameObject hLine = GameObject.Instantiate(HorizontalLine);
            hLine.transform.SetParent(this.transform);
            hLine.transform.localPosition = new Vector3(0, -(spriteWidth / 2 + 1 + gap), 0) + Map[i, j].transform.localPosition;
            Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
            hLine.transform.SetParent(MapOutLine.transform);
            hLine.transform.localPosition = point;
            hLine.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Same tests as DrawBottomSide, applied to row i - 1, with the segment 23 units above the cell
    /// centre and the same sideways shifts.
    /// </summary>
    void DrawTopSide(int spriteWidth, int i, int j, int gap)
    {
        if (i - 1 >= 0)
        {
            if (Map[i - 1, j].isHide == true)
            {
                GameObject hLine = GameObject.Instantiate(HorizontalLine);
                hLine.transform.SetParent(this.transform);

                if (j - 1 >= 0 && Map[i-1, j - 1].isHide == false && j+1 <=MapHeight-1 && Map[i - 1, j + 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(spriteWidth, 2);
                    hLine.transform.localPosition = new Vector3(0, spriteWidth / 2 + 1 + gap, 0) + Map[i, j].transform.localPosition;
                }
                else if (j - 1 >= 0 && Map[i-1, j - 1].isHide == false && j+1 <=MapHeight-1 && Map[i - 1, j + 1].isHide == true)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(2, spriteWidth / 2 + 1 + gap, 0) + Map[i, j].transform.localPosition;
                }
                else if (j - 1 >= 0 && Map[i-1, j - 1].isHide == true  && j+1 <=MapHeight-1 && Map[i - 1, j + 1].isHide == false)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-2, spriteWidth / 2 + 1 + gap, 0) + Map[i, j].transform.localPosition;
                }
                else if (j - 1 >= 0 && Map[i-1, j - 1].isHide == false && j+1 >MapHeight-1)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(2, spriteWidth / 2 + 1 + gap, 0) + Map[i, j].transform.localPosition;
                }
                else if (j + 1 <= MapHeight - 1 && Map[i - 1, j + 1].isHide == false && j - 1 <0)
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(43, 2);
                    hLine.transform.localPosition = new Vector3(-2, spriteWidth / 2 + 1 + gap, 0) + Map[i, j].transform.localPosition;
                }
                else
                {
                    hLine.GetComponent<RectTransform>().sizeDelta = new Vector2(47, 2);
                    hLine.transform.localPosition = new Vector3(0, spriteWidth / 2 + 1 + gap, 0) + Map[i, j].transform.localPosition;
                }

                Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
                hLine.transform.SetParent(MapOutLine.transform);
                hLine.transform.localPosition = point;
                hLine.GetComponent<RectTransform>().localScale = Vector3.one;
            }
        }
        else if (i == 0)
        {
            // A visible cell in the first row gets a top segment that keeps the prefab's own size.
            GameObject hLine = GameObject.Instantiate(HorizontalLine);
            hLine.transform.SetParent(this.transform);
            hLine.transform.localPosition = new Vector3(0, spriteWidth / 2 + 1 + gap, 0) + Map[i, j].transform.localPosition;
            Vector3 point = MapOutLine.transform.InverseTransformPoint(hLine.transform.position);
            hLine.transform.SetParent(MapOutLine.transform);
            hLine.transform.localPosition = point;
            hLine.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Returns true when the count of cells that are both locked and visible equals the count of
    /// visible cells, i.e. every visible cell is locked. Locked hidden cells are not counted. A map
    /// with every cell hidden gives 0 == 0 and returns true.
    /// </summary>
    public bool isFullMap()
    {
        List<SpriteClass> tempMapList = new List<SpriteClass>();
        for (int i = 0; i < MapWidth; i++)
        {
            for (int j = 0; j < MapHeight; j++)
            {
                if (Map[i, j].isLock && Map[i, j].isHide == false)
                {
                    tempMapList.Add(Map[i, j]);
                }
            }
        }

        if (tempMapList.Count == GetUnHidenCellNumber())
        {
            tempMapList.Clear();
            return true;
        }
        tempMapList.Clear();
        return false;
    }

    private void AnalysisHideCellPos(int level)
    {
        // HidePosition is either "0", meaning nothing is hidden, or '#'-separated "row,column"
        // pairs; for example "0,1#2,3" hides Map[0,1] and Map[2,3]. A pair outside the grid throws
        // IndexOutOfRangeException and a non-numeric part throws FormatException. In either case
        // the pairs before it have already been applied.
        string hidePosition = GameMapManager.Instance.GameMapList[level].HidePosition;

        if (hidePosition != "0")
        {
            string[] tempPosition = hidePosition.Split('#');

            foreach (string pos in tempPosition)
            {
                string[] temp = pos.Split(',');
                int row = int.Parse(temp[0]);
                int column = int.Parse(temp[1]);
                Map[row, column].isHide = true;
                Map[row, column].Status = 0;
            }
        }

    }

    private void GetMapInfo(int level)
    {
        // Copies the sizes of list entry `level` into the public fields that every grid loop here
        // reads; an index outside GameMapList throws ArgumentOutOfRangeException.
        MapWidth = GameMapManager.Instance.GameMapList[level].MapWidth;
        MapHeight = GameMapManager.Instance.GameMapList[level].MapHeight;
    }

    //获取非隐藏Cell数量
    private int GetUnHidenCellNumber()
    {
        int number = 0;
        for (int i = 0; i < MapWidth; i++)
        {
            for (int j = 0; j < MapHeight; j++)
            {
                if (Map[i, j].isHide == false)
                    number++;
            }
        }
        return number;
    }

    //调整GameMap到适合的位置
    private void AdjustGameMapPos()
    {
        // Shifts all children so the midpoint of their bounding box lands on the local origin. For
        // example, columns at x = -140, -98 and -56 have centre -98, so they move to -42, 0 and
        // 42. With no children, Min throws InvalidOperationException.
        xPos.Clear();
        yPos.Clear();
        foreach (Transform t in transform)
        {
            xPos.Add(t.localPosition.x);
            yPos.Add(t.localPosition.y);
        }
        float centerX = (xPos.Min() + xPos.Max()) / 2;
        float centerY = (yPos.Min() + yPos.Max()) / 2;
        foreach (Transform t in transform)
        {
            float x = t.localPosition.x - centerX;
            float y = t.localPosition.y - centerY;
            t.localPosition = new Vector3(x, y, t.localPosition.z);
        }
    }


    /// <summary>
    /// Only children tagged "Sprite" are passed to their SpriteDiffusion component; other children
    /// are skipped.
    /// </summary>
    public void MapShakeOver()
    {
        foreach (Transform t in transform)
        {
            if (t.gameObject.tag == "Sprite")
            {
                t.GetComponent<SpriteDiffusion>().Breakd();
            }
        }
    }

    //第一步锁定完成
    public void firstGuideFinished()
    {
        // Sets FirstOver once cells (3,2), (4,2), (5,2) and (5,3) are all locked with Status 2.
        // These fixed indices need at least 6 rows and 4 columns, otherwise the check throws
        // IndexOutOfRangeException.
        if (Map[3, 2].isLock == true && Map[3, 2].Status == 2 &&
                 Map[4, 2].isLock == true && Map[4, 2].Status == 2 &&
                 Map[5, 2].isLock == true && Map[5, 2].Status == 2 &&
                 Map[5, 3].isLock == true && Map[5, 3].Status == 2)
        {
            FirstOver = true;
        }
    }

    //第二步锁定完成
    public void SecondGuideFinished()
    {
        // Sets SecondOver once cells (3,1), (4,1), (5,1) and (5,0) are all locked with Status 3.
        if (Map[3, 1].isLock == true && Map[3, 1].Status == 3 &&
               Map[4, 1].isLock == true && Map[4, 1].Status == 3 &&
               Map[5, 1].isLock == true && Map[5, 1].Status == 3 &&
               Map[5, 0].isLock == true && Map[5, 0].Status == 3 )
        {
            SecondOver = true;
        }
    }

    //第三步锁定完成
    public void thridGuideFinished()
    {
        // Sets ThridOver once cells (0,0), (0,1), (1,1) and (2,1) are all locked with Status 4.
        if (Map[0, 0].isLock == true && Map[0, 0].Status == 4 &&
              Map[0, 1].isLock == true && Map[0, 1].Status == 4 &&
              Map[1, 1].isLock == true && Map[1, 1].Status == 4 &&
              Map[2, 1].isLock == true && Map[2, 1].Status == 4 )
        {
            ThridOver = true;
        }
    }

    //第四步锁定完成
    public void fourGuideFinished()
    {
        // Sets FourOver once cells (0,2), (0,3), (1,2) and (2,2) are all locked with Status 5.
        if (Map[0, 2].isLock == true && Map[0, 2].Status == 5 &&
                Map[0, 3].isLock == true && Map[0, 3].Status == 5 &&
                Map[1, 2].isLock == true && Map[1, 2].Status == 5 &&
                Map[2, 2].isLock == true && Map[2, 2].Status == 5)
        {
            FourOver = true;
        }
    }
}
