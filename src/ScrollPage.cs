/*
 * Snaps a horizontal ScrollRect to whole pages, one for each active child of its content.
 * UpdatePages stores each page's normalized position in pages, and Update eases
 * horizontalNormalizedPosition toward targethorizontal whenever no drag is running. OnBeginDrag
 * records the starting page, and OnEndDrag moves one page in the drag's direction. The left and
 * right buttons step pages, and ShowLastPage jumps to the page holding the player's current level.
 * Each page change sets targethorizontal and reports the page count and the new index through
 * OnPageChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollPage : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
    
    /// <summary>
    /// The page the view is heading to, shared by drags, buttons and ShowLastPage.
    /// </summary>
    private int currentPageIndex;
    public Action<int,int> OnPageChanged;
    private bool isDrag;
    private ScrollRect rect;
    /// <summary>
    /// Normalized horizontal positions, one for each active content child, in child order.
    /// </summary>
    private readonly List<float> pages = new List<float>();
    /// <summary>
    /// Time of Awake; Update does nothing until delay seconds after it.
    /// </summary>
    private float _startime;
    private float delay = 0.1f;
    /// <summary>
    /// Lerp speed: larger values reach the target page faster.
    /// </summary>
    public float smooting = 4.0f;
    private float targethorizontal = 0;
    public Button leftBtn;
    public Button rightBtn;
    /// <summary>
    /// The page a drag started from, then the page the drag should end on.
    /// </summary>
    private int myIndex;
    /// <summary>
    /// Outside 0..1, as when scrolled past either end, myIndex keeps its earlier value.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        float moveX = rect.horizontalNormalizedPosition;//固定横坐标
        //判断是否在有效区域
        if (moveX <= 1 && moveX >= 0)
        {
            //获取当前横坐标的所对应的页码。
            double page = moveX * pages.Count;
            // With 5 pages and moveX 0.5, page is 2.5 and the index is ceil(2.5) - 1 = 2. At moveX
            // 0 the index is 0, the first page.
            double nextPage = Math.Max(Math.Ceiling(page) - 1, 0);
            myIndex = Convert.ToInt32(nextPage);
        }
    }
    

    /// <summary>
    /// Uses the drag's last pointer delta: negative x goes to the next page and positive x to the
    /// previous one. Zero keeps the starting page, so the view eases back. Only an index inside
    /// pages changes targethorizontal, and OnPageChanged fires only when the index differs from
    /// currentPageIndex.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        if (eventData.delta.x < 0)
        {
            if (myIndex<pages.Count)
            {
                myIndex = myIndex + 1;
            }
            
            
        }else if (eventData.delta.x>0)
        {
            if (myIndex>0)
            {
                myIndex = myIndex - 1;
            }
            
        }
        if (myIndex>=0&&myIndex<pages.Count)
        {
            if (myIndex != currentPageIndex)
            {
                currentPageIndex = myIndex;
                OnPageChanged.Invoke(pages.Count, currentPageIndex);
            }

            targethorizontal = pages[myIndex];
        }
        
        
    }
    
    void Awake ()
    {
        _startime = Time.time;
        // Needs a ScrollRect on the same object. pages is filled here, so it exists before Start
        // and before any button click.
        rect = transform.GetComponent<ScrollRect>();
        UpdatePages();
    }

	void Start ()
	{
        leftBtn.onClick.AddListener(BtnLeftGo);
        EventTriggerListener.Get(leftBtn.gameObject).onDown += ButtonClick;
        rightBtn.onClick.AddListener(BtnRightGo);
        EventTriggerListener.Get(rightBtn.gameObject).onDown += ButtonClick;
	}
    /// <summary>
    /// 声音
    /// </summary>
    /// <param name="go"></param>
    void ButtonClick(GameObject go)
    {
        SoundController.Sound.ButtonClick();
    }
    public void JumpLastPages()
    {
        // Waits 0.8 s before jumping.
        DOVirtual.DelayedCall(0.8f, () => {
            ShowLastPage();
        });
    }

    // Update is called once per frame
    void Update () {
	    // For the first delay seconds after Awake, pages is neither recounted nor used.
	    if (Time.time < _startime + delay)
	    {
	        return;
	    }
	    // Recounted every frame, so pages follows children being shown or hidden.
	    UpdatePages();

        if (!isDrag && pages.Count > 0)
        {
            // A lerp factor of deltaTime * smooting covers a fixed share of the remaining gap each
            // frame, about 4/60 at 60 fps, so the view slows as it nears the target.
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, Time.deltaTime * smooting);
        }
    }

    
    public void BtnLeftGo()
    {
        // At page 0 the clamp keeps 0, and OnPageChanged still fires.
        currentPageIndex = Mathf.Clamp(currentPageIndex - 1, 0, pages.Count);
        targethorizontal = pages[Convert.ToInt32(currentPageIndex)];
        OnPageChanged.Invoke(pages.Count, currentPageIndex);
    }
    public void BtnRightGo()
    {
        // Steps right only when a later page exists; on the last page it only logs the index.
        if (currentPageIndex<pages.Count-1)
        {
            currentPageIndex = Mathf.Clamp(currentPageIndex + 1, 0, pages.Count);
            targethorizontal = pages[Convert.ToInt32(currentPageIndex)];
            OnPageChanged.Invoke(pages.Count, currentPageIndex);
        }
        else
        {
            Debug.Log("currentPageIndex:"+ currentPageIndex);
        }
        
    }
    /// <summary>
    /// ContextMenu lets this run from the component's menu in the Inspector.
    /// </summary>
    [ContextMenu("showLastPage")]
    public void ShowLastPage()
    {
        // Levels per page. Up to each cap, ceil((L+1)/15) - 1 equals floor(L/15): L 29 gives page
        // 1 and L 30 gives page 2. Easy 209 already yields 13, the fixed page used above 209.
        int ItemNums = 15;
        // The parent must carry ShowLevelSelect, which supplies the level type.
        LevelType mylevelType = this.transform.parent.GetComponent<ShowLevelSelect>().LevelSelectType;
        int currentLevel = 0;
        int lastPage = 0;
        switch (mylevelType)
        {
            case LevelType.Easy:
                currentLevel = ProfileManager.userProfile.EasyLevel;
                if (currentLevel <= 209)
                {
                    lastPage = Mathf.CeilToInt((float)(currentLevel + 1) / ItemNums) - 1;
                }
                else
                {
                    lastPage = 13;
                }

                
                break;
            case LevelType.Normal:
                currentLevel = ProfileManager.userProfile.NormalLevel;
                if (currentLevel <= 149)
                {
                    lastPage = Mathf.CeilToInt((float)(currentLevel + 1) / ItemNums) - 1;
                }
                else
                {
                    lastPage = 9;
                }
                
                break;
            case LevelType.Hard:
                currentLevel = ProfileManager.userProfile.HardLevel;
                if (currentLevel <= 89)
                {
                    lastPage = Mathf.CeilToInt((float)(currentLevel + 1) / ItemNums) - 1;
                }
                else
                {
                    lastPage = 5;
                }
                
                break;
            case LevelType.Challenge:
                currentLevel = ProfileManager.userProfile.ChallengeLevel;
                if (currentLevel <= 59)
                {
                    lastPage = Mathf.CeilToInt((float)(currentLevel + 1) / ItemNums) - 1;
                }
                else
                {
                    lastPage = 3;
                }
                
                break;
        }
        
        currentPageIndex = lastPage;
        // pages needs at least lastPage + 1 entries here.
        targethorizontal = pages[lastPage];
        OnPageChanged.Invoke(pages.Count, lastPage);
    }

    /// <summary>
    /// Counts the active children of content. When that count changes and is not zero, the
    /// positions are rebuilt as i / (count - 1), so 4 pages give 0, 1/3, 2/3 and 1. A single page
    /// sits at 0, and a count of zero keeps the old list.
    /// </summary>
    private void UpdatePages()
    {
        int count = rect.content.childCount;

        int nums = 0;
        for (int i = 0; i < count; i++)
        {
            if (rect.content.GetChild(i).gameObject.activeSelf)
            {
                nums++;
            }
        }
        count = nums;

        //页数改变，重新计算各页位置
        if (pages.Count != count && count != 0)
        {
            pages.Clear();
            for (int i = 0; i < count; i++)
            {
                float page = 0;
                if (count != 1)
                {
                    page = (float)i / (count - 1);
                }
                pages.Add(page);
            }
        }
    }
}
