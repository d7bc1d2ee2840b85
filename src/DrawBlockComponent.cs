/*
 * Builds draggable puzzle pieces, and shadow copies that cannot be dragged, as UI children of this
 * object. The pieces come from "x,y#x,y" coordinate strings held by BlockSplitManager.
 * InitGameBlock reads the map size for GameLevel and creates each piece listed for BlockIndex. It
 * then has multipleBlocksLayout sort both tags. Each piece is parsed into posList, laid out as a
 * grid of cell instances and given a status, then shifted so its bounding box is centred on the
 * piece's origin. Block, BlockShadow, posList and the xPos/yPos lists are shared scratch state
 * that each call overwrites.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DrawBlockComponent : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public  static DrawBlockComponent instance;
    public MultipleBlocksLayout multipleBlocksLayout;
    public GameObject blockCell;
    public GameObject cellShadow;
    public GameObject component;
    public GameObject spriteInline;
    /// <summary>
    /// Indexed [column, row] over BlockWidth x BlockHeight. It holds only the most recently built
    /// draggable piece, and slots for cells outside that piece stay null.
    /// </summary>
    public SpriteClass[,] Block;
    private SpriteClass[,] BlockShadow;
    private List<Transform> childList = new List<Transform>();
    public int BlockWidth;
    public int BlockHeight;
    [Header("地图关卡")]
    public int GameLevel;
    [Header("方块关卡")]
    public int BlockIndex = 1;
    private int Offset;
    /// <summary>
    /// Cell coordinates of the piece being built, refilled by AnalysCellPosList before each layout
    /// loop.
    /// </summary>
    private List<CellPosition> posList = new List<CellPosition>();
    /// <summary>
    /// Scratch lists for GetMiddleTranform. They are separate from the local ints named xPos/yPos
    /// in showBlock.
    /// </summary>
    private List<float> xPos = new List<float>();
    private List<float> yPos = new List<float>();
    // Use this for initialization
    void Start()
    {
        instance = this;
    }
    public void InitGameBlock()
    {
        // Must run before showCellBlock, because showBlock sizes Block from BlockWidth and
        // BlockHeight.
        GetBlockInfo(GameLevel);
        // Integer division over the number of info entries for the piece set: 3 entries give 480/4
        // = 120, and an out-of-range BlockIndex gives 480/1 = 480.
        Offset =480/(GetCellCount(BlockIndex)+1);
        showCellBlock(BlockIndex);
    }
    void GetBlockInfo(int level)
    {
        // GameMapList is indexed directly, so an out-of-range level throws.
        BlockWidth=GameMapManager.Instance.GameMapList[level].MapWidth;
        BlockHeight=GameMapManager.Instance.GameMapList[level].MapHeight;
    }
    void showCellBlock(int level)
	{
        // Piece i is built from info[i]; the 40 is the cell size passed as width.
        for(int i=0;i<BlockSplitManager.Instance.InfoCount[level];i++)
        {
            showBlock(level,i,40);
        }
         // Sorting happens only after every piece of the set exists.
         multipleBlocksLayout.SortDragBlocks("DragSprite");  //然后对拖拽列表排序
         multipleBlocksLayout.SortDragBlocks("DragSpriteShadow");  //然后对拖拽列表排序
    }
    public  void showBlock(int level,int num,int width)
    {
        GameObject parent=Instantiate(component);  
        parent.tag="DragSprite";
        parent.name="DragBlockComponent"+num;
        // The component prefab must carry a DragSprite, or this line throws a
        // NullReferenceException.
        parent.GetComponent<DragSprite>().InitIndex=num;
        parent.AddComponent<CanvasGroup>();
        parent.transform.SetParent(transform);
        int size=width;
        int xPos =-60;
        int yPos =60;  
        // Adjacent cells are size + offset apart, so width 40 gives a 42-unit step.
        int offset=2;

        // Reallocated per piece, so earlier pieces' cells are reachable only through their
        // GameObjects.
        Block=new SpriteClass[BlockWidth,BlockHeight];
        SpriteStyle spriteStypeTemp=ProfileManager.userProfile.SelectCellStyle;//update cellSprite with spriteStyle
        AnalysCellPosList(BlockSplitManager.Instance.blockListInfo[level].info[num]);
        // The column index i drives the vertical position and j the horizontal one. With width 40,
        // cell (1,2) lands at x = -60 + 2*42 = 24 and y = 60 - 1*42 = 18 before recentring.
        for(int i=0;i<BlockWidth;i++)
        {
            for(int j=0;j<BlockHeight;j++)
            {
                // Cells not listed in posList leave a gap, but the cursor still advances past
                // them.
                if (posList.Contains(new CellPosition(i, j)))
                {
                    GameObject  sprite = Instantiate(blockCell);
                    GameObject dragEffectObj = Instantiate(Resources.Load ("Prefabs/DragEffect")) as GameObject;
                    dragEffectObj.name = "DragEffect";
                    dragEffectObj.transform.SetParent(sprite.transform);
                    // A z of -10 places the drag effect in front of its cell.
                    dragEffectObj.transform.localPosition = new Vector3(0,0, -10);
                    DrawBlockOutLine(sprite);
                    sprite.name=sprite.name+i+j;
                    Block[i,j]=sprite.GetComponent<SpriteClass>();
                    Block[i,j].Sprite=sprite;
                    Block[i,j].SpiteImage=sprite.GetComponent<Image>();
                    Block[i,j].SpiteImage.transform.SetParent(parent.transform);
                    Block[i,j].transform.localPosition=new Vector3(xPos,yPos);
                    Block[i,j].transform.localScale=new Vector3(1f,1f,1f);
                    Block[i,j].spriteStyle = spriteStypeTemp;
                    // Default status 1; AnalysiSmallBlock below may overwrite it with the piece's
                    // parsed status.
                    Block[i,j].Status=1;
                    Block[i,j].xPos=i;
                    Block[i,j].yPos=j;
                }  
                xPos=xPos+size+offset;
            } 
            yPos=yPos-size-offset;
            xPos=-60;
            parent.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
        }

        // Only the status array is bounds-checked here; info[num] was already read above.
        if(level < BlockSplitManager.Instance.blockListInfo.Count && num < BlockSplitManager.Instance.blockListInfo[level].status.Length)
        {
            AnalysiSmallBlock(BlockSplitManager.Instance.blockListInfo[level].info[num],BlockSplitManager.Instance.blockListInfo[level].status[num],"Block");
        }
          
        GetMiddleTranform(parent.transform);  //找到拖拽部分的中心点
        float xOffset,yOffset;
        // The offset is the midpoint of the extreme child positions, not their average.
        xOffset =  GetMiddleTranform(parent.transform).xOffset;
        yOffset = GetMiddleTranform(parent.transform).yoffset;
        //拖拽的方块设置到中心点
        foreach(Transform child in parent.transform)
        {
            // Example: children spanning x from -60 to 24 have midpoint -18, so they move to
            // -42..42 and the piece is centred on its pivot.
            float x = child.localPosition.x-xOffset;
            float y = child.localPosition.y-yOffset;
            child.localPosition = new Vector3(x,y,child.localPosition.z);
        }  
    }

    /// <summary>
    /// Adds four edge images at ±20.5 around a cell's centre, all disabled, so the outline stays
    /// hidden until something enables it.
    /// </summary>
    private void DrawBlockOutLine(GameObject parent)
    {
        GameObject horizonalTop = Instantiate(Resources.Load ("Prefabs/blockhorizonal")) as GameObject;
        horizonalTop.transform.SetParent(parent.transform);
        horizonalTop.transform.localPosition = new Vector3(0,20.5f,0);
        horizonalTop.GetComponent<Image>().enabled  = false;

        GameObject horizonalBottom = Instantiate(Resources.Load ("Prefabs/blockhorizonal")) as GameObject;
        horizonalBottom.transform.SetParent(parent.transform);
        horizonalBottom.transform.localPosition = new Vector3(0,-20.5f,0);
        horizonalBottom.GetComponent<Image>().enabled  = false;

        GameObject verticalLeft = Instantiate(Resources.Load ("Prefabs/blockvertical")) as GameObject;
        verticalLeft.transform.SetParent(parent.transform);
        verticalLeft.transform.localPosition = new Vector3(-20.5f,0,0);
        verticalLeft.GetComponent<Image>().enabled  = false;

        GameObject verticalRight = Instantiate(Resources.Load ("Prefabs/blockvertical")) as GameObject;
        verticalRight.transform.SetParent(parent.transform);
        verticalRight.transform.localPosition = new Vector3(20.5f,0,0);
        verticalRight.GetComponent<Image>().enabled  = false;
    }
    /// <summary>
    /// Builds the same layout as showBlock but with no gap between cells, no drag effect or
    /// outline, and with the drag and cell-detection components removed.
    /// </summary>
    public  void CreatNoneDragBlock(int level,int num,int width)
    {
        GameObject parent=Instantiate(component);       
        parent.name="BlockComponentShadow"+num;
        parent.tag = "DragSpriteShadow";
        parent.transform.SetParent(transform);
        parent.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
        // Destroy is deferred to the end of the frame, so the DragSprite still exists for the rest
        // of this call.
        Destroy(parent.GetComponent<DragSprite>());

        int size=width;
        int xPos =-60;
        int yPos =60;  

        BlockShadow=new SpriteClass[BlockWidth,BlockHeight];
        AnalysCellPosList(BlockSplitManager.Instance.blockListInfo[level].info[num]);
        for(int i=0;i<BlockWidth;i++)
        {
            for(int j=0;j<BlockHeight;j++)
            {
                if (posList.Contains(new CellPosition(i, j)))
                {
                    GameObject  shodowSprite=Instantiate(cellShadow);
                    shodowSprite.name=shodowSprite.name+"shadow"+i+j;
                    BlockShadow[i,j]=shodowSprite.GetComponent<SpriteClass>();
                    BlockShadow[i,j].Sprite=shodowSprite;
                    BlockShadow[i,j].SpiteImage=shodowSprite.GetComponent<Image>();
                    BlockShadow[i,j].SpiteImage.transform.parent=parent.transform;
                    BlockShadow[i,j].transform.localPosition=new Vector3(xPos,yPos);
                    BlockShadow[i,j].transform.localScale=new Vector3(1f,1f,1f);
                    BlockShadow[i,j].isLock=false;
                    BlockShadow[i,j].Status=1;
                    BlockShadow[i,j].xPos=i;
                    BlockShadow[i,j].yPos=j;
                    // Shadow cells lose DetectCellMap.
                    Destroy(BlockShadow[i,j].GetComponent<DetectCellMap>());
                }
                // The step is size alone, 40 for width 40, so shadows are packed tighter than the
                // draggable pieces' 42.
                xPos=xPos+size;
            } 
            yPos=yPos-size;
            xPos=-60;
        }

        if(level < BlockSplitManager.Instance.blockListInfo.Count && num < BlockSplitManager.Instance.blockListInfo[level].status.Length)
        {
            AnalysiSmallBlock(BlockSplitManager.Instance.blockListInfo[level].info[num],BlockSplitManager.Instance.blockListInfo[level].status[num],"BlockShadow");
        }

    
        GetMiddleTranform(parent.transform);
        float xOffset,yOffset;
        xOffset =  GetMiddleTranform(parent.transform).xOffset;
        yOffset = GetMiddleTranform(parent.transform).yoffset;
        foreach(Transform child in parent.transform)
        {
            float x = child.localPosition.x-xOffset;
            float y = child.localPosition.y-yOffset;
            child.localPosition = new Vector3(x,y,child.localPosition.z);
        }
    }
    void AnalysiSmallBlock(string blockInfo,string status,string type)
    {
        // One status value applies to every cell of the piece. Malformed text makes int.Parse
        // throw a FormatException.
        int blockStatus=int.Parse(status);
        var infoTemp=blockInfo.Split('#');
        foreach(var item in infoTemp)
        {
            var posTemp=item.Split(',');
            int xPos =int.Parse(posTemp[0]);
            int yPos =int.Parse(posTemp[1]);
            ShowACellBlock(xPos,yPos,blockStatus,type);
        }
    }
    /// <summary>
    /// An empty info string splits into a single empty segment, and int.Parse then throws.
    /// </summary>
    void AnalysCellPosList(string info)
    {
        posList.Clear();
        // A single CellPosition variable is reassigned and added once per segment.
        var cellPos =new CellPosition();
        var infoTemp=info.Split('#');
        foreach(var item in infoTemp)
        {
            var posTemp=item.Split(',');
            cellPos.xPos =int.Parse(posTemp[0]);
            cellPos.yPos =int.Parse(posTemp[1]);
            posList.Add(cellPos);
        }
    }
    void  ShowACellBlock(int x,int y,int status,string type)
    {
        // Only upper bounds are checked, so a negative coordinate still throws
        // IndexOutOfRangeException.
        if(x<=BlockWidth-1&&y<=BlockHeight-1)
        {
            if(type=="Block"){
                // The coordinates come from the same info string that created these cells, so the
                // slot is populated.
                Block[x,y].Status=status;
            }else if(type=="BlockShadow"){
                // For shadows the status is ignored; every listed cell gets the same atlas sprite
                // instead.
                BlockShadow[x,y].SpiteImage.overrideSprite=UISpriteManager.instance.LoadAtlasSprite("UIAtlas","puz_piece_a62_1");
            }
        }
    }
    int GetCellCount(int level)
    {
        int count=0;
        // Returns 0 when level is past the end of blockListInfo.
        if(level<BlockSplitManager.Instance.blockListInfo.Count)
        {
            count=BlockSplitManager.Instance.blockListInfo[level].info.Length;
        }
        return count;
    }
    private BlockOffset GetMiddleTranform(Transform parent)
    {
        // The lists are cleared on every call, so results never mix positions from different
        // parents.
        xPos.Clear();
        yPos.Clear();
        BlockOffset blockOffset = new BlockOffset();
        foreach(Transform child in parent)
    	{
            xPos.Add(child.localPosition.x);
            yPos.Add(child.localPosition.y);
    	}
        // Calling Min on an empty list throws InvalidOperationException, so a parent with no child
        // cells cannot be centred.
        blockOffset.xOffset = (xPos.Min()+xPos.Max())/2;
        blockOffset.yoffset = (yPos.Min()+yPos.Max())/2;
        return blockOffset;
    }
    public void limitDrag()
    {
       // Disables the DragSprite component on every direct child that has one; shadow pieces have none.
       foreach(Transform childTranform in transform)
       {
           DragSprite dragSprite = childTranform.GetComponent<DragSprite>();
           if (dragSprite != null)
           {
               dragSprite.enabled = false;
           }
       }
    }
}
