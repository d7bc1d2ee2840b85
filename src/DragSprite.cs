/*
 * Handles drag and drop of one block made of child squares over a UI canvas onto the shared
 * GameMap grid. Pointer down stores the grab offset and disables dragging on sibling blocks; if
 * the block was already placed (alpha 0), it also unlocks that block's cells so it can be picked
 * up again. Each drag event moves the block, works out whether all squares are inside the map and
 * over free cells, records the cells under the squares in lockedGoList, and sets dragState.
 * Pointer up either hides a placed block and sets Drop, or tweens it back to imagePos at half
 * scale and sets Original. It then re-enables the siblings. DetectCellMap on each square reads
 * isOnMoving, isCellOk, isCellEmpty and dragState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DragSprite : MonoBehaviour , IDragHandler,IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary> 小方块在数组里的元素位置 </summary>
    public int InitIndex;	       

	private RectTransform canvas;		//拖拽画布
	private RectTransform imgRect;      //小方块的画布
    private Transform map;
    /// <summary>
    /// The anchored position captured in Start. A failed drop tweens the block back here.
    /// </summary>
    public Vector2 imagePos;
    /// <summary>
    /// Set on press to anchoredPosition minus the pointer's canvas point, so the block keeps its
    /// grab point. Example: block at (100,50) and press at (110,40) give (-10,10); moving the
    /// pointer to (200,200) puts the block at (190,210).
    /// </summary>
    private Vector2 Offset;            //vector2类型的偏移
    public bool isOnMoving = false;        //是否在移动
    public bool isCellOk = true;       //坐标是否在地图里
    public bool isCellEmpty = false;    //小方块所在位置是否空
    private bool islockedGoListNull = false;

    public DragState dragState;
    /// <summary>
    /// Tolerance in map-local units added around the corner cells' positions in IsCellInMap.
    /// </summary>
    private float Deviation = 18f;
    private Vector3 offset= Vector3.zero;
    private bool isDrag = false;

    private List<GameObject> old;
    private List<GameObject> current;
    /// <summary>锁定的小方格个数 </summary>
    private List<GameObject> lockedGoList = new List<GameObject>();


	void Start()
	{
        map = GameObject.Find("Map").transform;
        canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
		imgRect = GetComponent<RectTransform>();
        imagePos = imgRect.anchoredPosition;
    }

    /// <summary>
    /// A square counts as inside when its map-local position is within the rectangle spanned by
    /// Map[0,0] and Map[W-1,H-1], widened by Deviation. The tests treat Map[0,0] as having the
    /// smallest x and the largest y.
    /// </summary>
    void IsCellInMap()        //判断是否在地图里
    {    
	    foreach (Transform t in transform)
        {
            Vector3 spriePosition = t.position;//把小方块的位置拿到
            Vector3 localSpriePos = map.transform.InverseTransformPoint(spriePosition);//把当前位置转换成相对于地图的
            if (localSpriePos.x>=GameMap.instance.Map[0,0].transform.localPosition.x-Deviation)
            {
                if (localSpriePos.x<= GameMap.instance.Map[GameMap.instance.MapWidth-1, GameMap.instance.MapHeight - 1].transform.localPosition.x + Deviation)
                {
                    if (localSpriePos.y <= GameMap.instance.Map[0, 0].transform.localPosition.y + Deviation)
                    {
                        if (localSpriePos.y >= GameMap.instance.Map[GameMap.instance.MapWidth - 1, GameMap.instance.MapHeight - 1].transform.localPosition.y-Deviation) {
                            t.GetComponent<SpriteClass>().isCellIn = true;
                            // Skips the reset below, so only squares that fail any test are marked
                            // as outside.
                            continue;
                        }
                    }
                }                
            }
		    t.GetComponent<SpriteClass>().isCellIn = false;
        }
    }

    /// <summary>
    /// Counts the squares that sit over a visible, unlocked cell. Only when all of them do is the
    /// block marked empty and DragInMap. Example: 4 squares with 3 over free cells gives 3 &lt; 4,
    /// so the state is DragOutMap.
    /// </summary>
    public void WhetherCellEmptyInMap()                 //坑位处在空格里才能放置
    {
        int count = 0;
        foreach (Transform t in transform)
        {
            if (SelectMapGO(t.gameObject)!=null&&SelectMapGO(t.gameObject).GetComponent<SpriteClass>().isLock == false)
            {
               count++;               
            }
        }
        if (count>= transform.childCount)
        {
            isCellEmpty = true;
            dragState = DragState.DragInMap;
        }
        else {
            isCellEmpty = false;
            dragState = DragState.DragOutMap;
        }       
    }    

    /// <summary>
    /// Relies on IsCellInMap having just refreshed isCellIn on every square. isCellOk is true only
    /// when every square is inside.
    /// </summary>
    void WhetherCellOk()
    {
        int count = 0;
        foreach (Transform t in transform)
        {
            if (t.GetComponent<SpriteClass>().isCellIn)
            {                
                count++;
            }
        }

        if (count >= transform.childCount)
        {
            isCellOk = true;
        }
        else {
            isCellOk = false;
        }                
    }

	public void OnEndDrag(PointerEventData eventData)
	{
        // A collected cell is locked only if its Status equals its ColorStatus. Null entries are
        // skipped.
        if (lockedGoList.Count > 0)
        {
            foreach (var item in lockedGoList)
            {
                if (item!=null)
                {
                    if (item.GetComponent<SpriteClass>().Status == item.GetComponent<SpriteClass>().ColorStatus) {
                        item.GetComponent<SpriteClass>().isLock = true;
                    }                    
                }
            }
        }
        isOnMoving = false;
    }

    /// <summary>
    /// Every sibling must have a DragSprite, because its component is read without a null check.
    /// </summary>
    public void LimitOtherFingerOperate()       //拖动（OnDrag）的时候，让其他手指不能拖动
    {
        Transform parent = transform.parent;
        foreach (Transform t in parent)
        {
            if (t.GetComponent<DragSprite>().InitIndex != InitIndex)
            {
                t.GetComponent<DragSprite>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Re-enables all siblings, this block included.
    /// </summary>
    public void CancelLitimition() {
        Transform parent = transform.parent;
        foreach (Transform t in parent)
        {
            t.GetComponent<DragSprite>().enabled = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
	{
        isOnMoving = true;
        Vector2 localPos = eventData.position;		//设置拖拽的坐标
		Vector2 imgLocalPointPos = new Vector2();
		bool isLocalPointPos = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, localPos, canvas.GetComponent<Canvas>().worldCamera, out imgLocalPointPos);	//设置拖拽的ui
		if (isLocalPointPos)
		{
            imgRect.anchoredPosition = (Offset + imgLocalPointPos);
		}
		// Full size while dragging. A failed drop shrinks the block back to 0.5.
		transform.localScale = new Vector3(1f,1f,1f);
        // Order matters: per-square bounds come first, then the overall bounds flag, then the cell
        // snapshot, then the emptiness check, which also sets dragState.
        IsCellInMap();
        WhetherCellOk();
        CopyGameObject();//拖动的时候，把需要用到的物体存开。方便查找
        WhetherCellEmptyInMap();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
        isOnMoving = true;
        isDrag = false;
        transform.localScale = new Vector3(1f, 1f, 1f);
        // Drawing the block last keeps it above its siblings while it is dragged.
        transform.SetAsLastSibling();        
        LimitOtherFingerOperate();  //限制点击的时候，其他手指不能操作
        // Alpha 0 marks a block that was placed by a successful OnPointerUp. Picking it up again
        // makes it visible and unlocks and clears the cells it filled.
        if (transform.GetComponent<CanvasGroup>().alpha == 0)          //地图里的方片被点击是怎么想的
        {
            dragState = DragState.DragInMap;
            hideBlockCompontImage();
            transform.GetComponent<CanvasGroup>().alpha = 1;
            // Iterates lockedGoList without null checks. It relies on the list left by the last
            // successful drop, which required every entry to be non-null.
            ResetBlock();
        }
        else
        {
            dragState = DragState.DragOutMap;
        }

        /*获取鼠标点击的坐标，点击的时候，存储偏移量*/
        Vector2 localPos = eventData.position;		//获取鼠标点击的坐标
		Vector2 imgLocalPointPos = new Vector2();
		bool isLocalPointPos = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, localPos, eventData.enterEventCamera, out imgLocalPointPos);	//设置拖拽的ui
		if (isLocalPointPos)
		{
            Offset = imgRect.anchoredPosition - imgLocalPointPos;
        }
    }

    public void OnPointerUp(PointerEventData eventData)     //鼠标抬起的时候的操作
    {
        // Unity's input module calls OnPointerUp before OnEndDrag, so isOnMoving is still true
        // when IsDropSucceed checks it.
        if (IsDropSucceed())
        {
            SoundController.Sound.PickRightClick();//放上了，播放放上的声音            
            transform.GetComponent<CanvasGroup>().alpha = 0;
            PlayParticleSystem();
            hideBlockCompontImage();
            dragState = DragState.Drop;
            // The guide checks run 0.1 s later through Invoke, so they see the map after this
            // drop.
            Invoke("Detect", 0.1f);
        }
        else
        {
            // On failure the block moves back over 0.1 s and shrinks to half size. Only when the
            // shrink finishes are the outlines hidden and the block image shown again.
            imgRect.DOLocalMove(imagePos, 0.1f); 
            SoundController.Sound.PickBackClick();
            transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.1f).OnComplete(delegate ()
            {
                hideBlockOutLine();
                showBlockCompontImage();          
            });
            dragState = DragState.Original;
        }
        CancelLitimition();
        isOnMoving = false;
    }

    private void Detect()
    {
        // Guide steps apply only to normal levels with EasyLevel 0; the four steps done mark the guide done.
        if (ProfileManager.userProfile.SelectGameType == GameType.NormalLevel && ProfileManager.userProfile.EasyLevel == 0)
        {
            // All four step checks run before the combined test, so this drop can complete the
            // last step.
            GameMap.instance.firstGuideFinished();
            GameMap.instance.SecondGuideFinished();
            GameMap.instance.thridGuideFinished();
            GameMap.instance.fourGuideFinished();
            if (GameMap.instance.FirstOver && GameMap.instance.SecondOver && GameMap.instance.ThridOver && GameMap.instance.FourOver)
            {
                ProfileManager.userProfile.FirstGuide = 1;
            }
        }

    }

    /*显示边框*/
    public void showBlockOutLine() {
        // Walks two levels, squares and then their children, and toggles only the children tagged
        // BlockOutline.
        var parent = this.gameObject;
        foreach (Transform child in parent.transform)
        {
            foreach (Transform item in child) {
                if (item.tag == "BlockOutline")
                {
                    item.GetComponent<Image>().enabled = true;
                }
            }
        }
    }

    /*隐藏边框*/
    public void hideBlockOutLine() {
        var parent = this.gameObject;
        foreach (Transform child in parent.transform)
        {
            foreach (Transform item in child)
            {
                if (item.tag == "BlockOutline")
                {
                    item.GetComponent<Image>().enabled = false;
                }
            }
        }
    }

    /*显示组件图片*/
    public void showBlockCompontImage() {
        bool enables = transform.GetComponent<Image>().enabled;
        if (!enables)
            transform.GetComponent<Image>().enabled = true;
    }

    /*隐藏组件图片*/
    public void hideBlockCompontImage() {
        bool enables = transform.GetComponent<Image>().enabled;
        if (enables)
            transform.GetComponent<Image>().enabled = false;
    }

    private void PlayParticleSystem() {
        foreach (Transform child in transform) {
            // Every square must have a child named DragEffect with a ParticleSystem, because
            // neither is null-checked.
            var efTrans = child.Find("DragEffect");
            efTrans.GetComponent<ParticleSystem>().Play();
        }
    }

    private void CopyGameObject()
    {
        lockedGoList.Clear();
        foreach (Transform t in transform)
        {            
            lockedGoList.Add(SelectMapGO(t.gameObject));
        }
    }

    /// <summary>
    /// Returns the visible map cell within 20 units of the square on both axes, or null. When
    /// several cells match, the last one scanned wins. Cells with isHide set are ignored.
    /// </summary>
    GameObject SelectMapGO(GameObject o)
    {
        Vector3 go = o.transform.position;//把小方块的位置拿到
        Vector3 localgo = map.transform.InverseTransformPoint(go);//把当前位置转换成相对于地图的
        GameObject gameObject = null;
        for (int i = 0; i < GameMap.instance.MapWidth; i++)
        {
            for (int j = 0; j < GameMap.instance.MapHeight; j++)
            {
                if (Mathf.Abs(GameMap.instance.Map[i, j].transform.localPosition.x - localgo.x) < 20)     //坑位之间距离为26,20可控制误差在6左右就成功
                {
                    if (Mathf.Abs(GameMap.instance.Map[i, j].transform.localPosition.y - localgo.y) < 20&&!GameMap.instance.Map[i,j].isHide)
                    {
                        gameObject =  GameMap.instance.Map[i, j].gameObject;
                    }
                }
            }
        }
        return gameObject;
    }

    bool IsDropSucceed()
    {
        bool isOk=false;    //是否能放上去
        // lockedGoListisNull returns true when the list is non-empty and every entry is non-null,
        // that is, when every square has a cell under it.
        if (isOnMoving&&lockedGoListisNull()==true)        //正在拖动
        {
            if (isCellOk && isCellEmpty)
            {
                isOk = true;
            }
            else
            {
                isOk = false;
            }
        }
        return isOk;
    }
    /**
     * 判断锁定的物体是不是null，如果不是空 */
    bool lockedGoListisNull() {
        // Example: three entries with one null give count 2 < 3, so the result is false. An empty
        // list also gives false.
        bool isNull = false;
        int count = 0;
        if (lockedGoList.Count > 0)
        {
            foreach (var item in lockedGoList)
            {
                if (item!=null) {
                    count++;
                }
            }
            if (count>= lockedGoList.Count)
            {
                isNull = true;
            }
            else
            {
                isNull = false;
            }
        }
        return isNull;
    }

    /// <summary>
    /// Unlocks each recorded cell and clears its Status, making it free for other blocks.
    /// </summary>
    void ResetBlock() {
        foreach (var item in lockedGoList) {
            item.GetComponent<SpriteClass>().isLock = false;
            item.GetComponent<SpriteClass>().Status = 0;
        }
    }

}
