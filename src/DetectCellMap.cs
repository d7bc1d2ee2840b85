/*
 * Runs on one small square inside a draggable block. Each frame it reads the parent DragSprite's
 * drag state to find the map cell under the square and to decide how that cell is shaded. While
 * the block moves, SpriteShow picks the nearby cell into NowSelect, ShowShadow greys it as a
 * preview when the whole block fits, and HideShadow restores the cell the square has just left. On
 * drop, ShowDraopShadow copies the square's Status into the cell and locks it. The fields currunt
 * and old carry the shaded cell from one frame to the next.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetectCellMap : MonoBehaviour
{    
    /// <summary>
    /// Holds the last map cell that SpriteShow matched. It is not cleared when no cell matches, so
    /// it can point at a cell the square has moved away from. It is reset only in the Original
    /// state.
    /// </summary>
    public GameObject NowSelect;
    /// <summary>
    /// SpriteShow sets this to true on a match. HideShadow clears the old cell only while it is
    /// false.
    /// </summary>
    public bool isTouch;
    private GameObject currunt;
    private GameObject old;
    public bool isLock = false;
    public static DetectCellMap instance;
    private Transform map;
    private DragState dragState;
    // Use this for initialization
    void Start()
    {
        instance = this;        
        map = GameObject.Find("Map").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The state is read from the parent every frame, so this square must sit under an object
        // that has a DragSprite.
        dragState = transform.parent.GetComponent<DragSprite>().dragState;
        // The in-map and out-of-map branches do the same work, and only while the parent reports
        // isOnMoving. The Drop branch runs regardless of movement and uses the drop variant of the
        // shading.
        if (dragState == DragState.DragInMap)
        {
            if (transform.parent.GetComponent<DragSprite>().isOnMoving)
            { 
            old = currunt;//老的小方块已经经过了，换到下一个小方块
            if (map.transform.childCount > 0)
            {
                SpriteShow();
            }
            if (NowSelect != null)
            {
                // ShowShadow must run first because it updates currunt. HideShadow then compares
                // currunt with old, which was set to the previous currunt at the top of this
                // frame.
                ShowShadow();
                HideShadow();
            }
            }        
        }
        else if (dragState == DragState.Drop)
        {
            old = currunt;//如果拖动结束了，就把老的小方块换成最后得到的小方块
            if (map.transform.childCount > 0)
            {
                SpriteShow();
            }
            if (NowSelect != null)
            {
                ShowDraopShadow();
                HideShadow();                
            }       
        }
        else if (dragState == DragState.DragOutMap) {
            if (transform.parent.GetComponent<DragSprite>().isOnMoving)
            {
                old = currunt;//老的小方块已经经过了，换到下一个小方块
                if (map.transform.childCount > 0)
                {
                    SpriteShow();
                }
                if (NowSelect != null)
                {
                    ShowShadow();
                    HideShadow();
                }
            }
        }
        else if (dragState == DragState.Original) {
            // The block has gone back to its starting place, so the selected cell is forgotten.
            NowSelect = null;
        }
        
    }

    void HideShadow() {//隐藏阴影
        // Example: the square moves from cell A to cell B. Then old is A and currunt is B, so A is
        // reset to Status 0 and white, and old becomes B.
        if (currunt != old) {//如果老的和获得的不是同一个小方块
            if (old != null)//并且老的那个不是空的
            {               
                old.GetComponent<SpriteClass>().Status = 0;
                old.GetComponent<Image>().color = Color.white;
            }
            
            old = currunt;//把老的换成现在这个小方块
        }
        if (isTouch==false) {
            old.GetComponent<SpriteClass>().Status = 0;
            old.GetComponent<Image>().color = Color.white;
        }
    }

    public void ShowShadow()
    {
        // A locked cell never becomes currunt. A square over a filled cell therefore keeps its
        // previous currunt.
        if (NowSelect.GetComponent<SpriteClass>().isLock==false)
        {
            currunt = NowSelect;
        }
        // The square's own Status is what gets copied into the cell as the preview.
        int status = transform.GetComponent<SpriteClass>().Status;
        if (currunt != null)
        {
            if (transform.parent.GetComponent<DragSprite>().isCellOk && transform.parent.GetComponent<DragSprite>().isCellEmpty)//如果在地图里，阴影颜色设置白色,否则设置原来的颜色
            {
                // Only unshaded, unlocked cells are greyed, so a cell that is already shaded keeps
                // its Status.
                if (currunt.GetComponent<SpriteClass>().Status == 0 && currunt.GetComponent<SpriteClass>().isLock==false)
                {
                    currunt.GetComponent<SpriteClass>().Status = status;
                    currunt.GetComponent<Image>().color = Color.gray;
                }
            }
            else
            {
                currunt.GetComponent<SpriteClass>().Status = 0;
                currunt.GetComponent<Image>().color = Color.white;
            }
        }        
    }

    public void ShowDraopShadow()
    {
        if (NowSelect.GetComponent<SpriteClass>().isLock == false)
        {
            currunt = NowSelect;
        }
        int status = transform.GetComponent<SpriteClass>().Status;
        if (currunt != null)
        {
            if (transform.parent.GetComponent<DragSprite>().isCellOk && transform.parent.GetComponent<DragSprite>().isCellEmpty)//如果在地图里，阴影颜色设置白色,否则设置原来的颜色
            {
                // On a successful drop the cell keeps the square's Status, turns white and is
                // locked, so later drags treat it as occupied.
                currunt.GetComponent<SpriteClass>().Status = status;
                currunt.GetComponent<Image>().color = Color.white;
                currunt.GetComponent<SpriteClass>().isLock = true;
            }
            else
            {
                currunt.GetComponent<SpriteClass>().Status = 0;
                currunt.GetComponent<Image>().color = Color.white;
            }
        }
    }

    public void SpriteShow()        //每次物体经过的时候，就把阴影显示
    {
        Vector3 spriePosition = transform.position;//把小方块的位置拿到
        Vector3 localSpriePos = map.transform.InverseTransformPoint(spriePosition);//把当前位置转换成相对于地图的
        // Every cell is scanned, and a later match overwrites an earlier one. Example with spacing
        // 26 and threshold 20: cells at x 0 and x 26 with the square at x 13 both differ by 13, so
        // the cell scanned later wins.
        for (int i = 0; i < GameMap.instance.MapWidth; i++)             
        {
            for (int j = 0; j < GameMap.instance.MapHeight; j++)
            {
                if (Mathf.Abs(GameMap.instance.Map[i, j].SpiteImage.transform.localPosition.x - localSpriePos.x) < 20)     //坑位之间距离为26,20可控制误差在6左右就成功
                {
                    if (Mathf.Abs(GameMap.instance.Map[i,j].SpiteImage.transform.localPosition.y-localSpriePos.y)<20)
                    {
                        isTouch = true;
                        NowSelect = GameMap.instance.Map[i, j].gameObject;
                    } 
                }
            }
        }
    }
}
