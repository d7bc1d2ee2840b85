/*
 * Builds a second, invisible grid for the same level, using the same cell style, 42-unit spacing
 * and centring as GameMap, and flags the level's hidden cells without drawing any outline.
 * InitGameMap reads the sizes from GameMapManager, clones BigMap once per cell with its
 * CanvasGroup alpha set to 0, recentres the children and then applies the hidden positions.
 * DestroyTips removes every child again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapTips : MonoBehaviour
{
    public static MapTips instance;
    public GameObject BigMap;
    /// <summary>
    /// Indexed [row, column] like GameMap.Map and allocated only by InitGameMap.
    /// </summary>
    public SpriteTipsClass[,] Map;

    /// <summary>
    /// Used as a position in GameMapManager.GameMapList, so 1 selects the second entry parsed.
    /// </summary>
    public int MapIndex = 1; // 地图登记,从1开始
    public int MapWidth;//地图宽度
    public int MapHeight;//地图高度

    //辅助变量,用于定位
    List<float> xPos = new List<float>();
    List<float> yPos = new List<float>();

    private int xOffset = 0;
    private int yOffset = 0;


    void Start()
    {
        instance = this;
    }

    public void InitGameMap()
    {
        GetMapInfo(MapIndex);
        Map = new SpriteTipsClass[MapWidth, MapHeight];
        MapInit();
        AnalysisHideCellPos(MapIndex);
    }

    //初始化地图
    public void MapInit()
    {
        int gap = 2;
        int spriteWidth = 40;//小格子的大小

        int xPosition = -140 + xOffset; //起始位置
        int yPosition = 140 + yOffset; //起始位置

        GameObject temp = null;

        SpriteStyle tempStyle = ProfileManager.userProfile.SelectCellStyle;

        for (int i = 0; i < MapWidth; i++) //行
        {
            for (int j = 0; j < MapHeight; j++) //列
            {
                temp = GameObject.Instantiate(BigMap);
                Map[i, j] = temp.GetComponent<SpriteTipsClass>();
                Map[i, j].Sprite = temp;

                // Inserts "Tips" before the row and column digits, e.g. "Tips23" for cell (2,3).
                temp.name = temp.name + "Tips" + i.ToString() + j.ToString();
                Map[i, j].SpiteImage = temp.GetComponent<Image>();
                Map[i, j].SpiteImage.transform.SetParent(this.transform);
                Map[i, j].SpiteImage.transform.localPosition = new Vector3(xPosition, yPosition);
                Map[i, j].transform.localScale = new Vector3(1, 1, 1);
                // Every tip cell starts fully transparent, so the BigMap prefab must carry a
                // CanvasGroup.
                Map[i, j].transform.GetComponent<CanvasGroup>().alpha = 0;
                Map[i, j].spriteStyle = tempStyle;
                Map[i, j].Status = 0;

                Map[i, j].xPos = i;
                Map[i, j].yPos = j;

                xPosition += spriteWidth + gap;
            }
            yPosition -= (spriteWidth + gap);
            xPosition = -140 + xOffset;
        }

        // Centring runs before the hidden cells are flagged, so hidden cells still count toward
        // the bounding box.
        AdjustGameMapPos();
    }

    private void AnalysisHideCellPos(int level)
    {
        // Same format as in GameMap: "0" hides nothing, otherwise '#'-separated "row,column"
        // pairs, each mark setting isHide and resetting Status.
        string hidePosition = GameMapManager.Instance.GameMapList[level].HidePosition;

        if (hidePosition != "0")
        {
            string[] tempPosition = hidePosition.Split('#');

            foreach (string pos in tempPosition)
            {
                string[] temp = pos.Split(',');
                int temp1 = int.Parse(temp[0]);
                int temp2 = int.Parse(temp[1]);
                Map[temp1, temp2].isHide = true;
                Map[temp1, temp2].Status = 0;
            }
        }
    }

    private void GetMapInfo(int level)
    {
        MapWidth = GameMapManager.Instance.GameMapList[level].MapWidth;
        MapHeight = GameMapManager.Instance.GameMapList[level].MapHeight;
    }

    //调整GameMap到适合的位置
    private void AdjustGameMapPos()
    {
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

    public void DestroyTips()
    {
        // Unity defers Destroy to the end of the frame, so the loop still sees every child, and
        // Map keeps references to the destroyed cells until InitGameMap allocates it again.
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
    }
}
