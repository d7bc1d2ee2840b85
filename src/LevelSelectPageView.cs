/*
 * Shows one mode's levels as horizontally snapping pages, each page a pooled item whose level
 * slots are filled from DataSourceMgr by index. On Start it builds the page-indicator dots, hooks
 * the drag and snap callbacks into the LoopListView2, and jumps to the page holding the newest
 * unlocked level. The arrow buttons, the dots and a finished drag all set a snap target at most
 * one page away. Each change of the nearest page redraws the dots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SuperScrollView;

public class LevelSelectPageView : MonoBehaviour
{
	public LevelType LevelSelectType;
	public LoopListView2 mLoopListView;
	public Transform mDotsRootObj;

	public Button leftBtn;
	public Button rightBtn;
	/// <summary>
	/// Number of pages the list is initialised with; page indexes at or above it are rejected
	/// throughout.
	/// </summary>
	public int mPageCount = 10;
	List<DotElem> mDotElemList = new List<DotElem>();

	void Start()
	{
		// The dots are built before the list view is initialised, so UpdateAllDots finds them when
		// snap callbacks arrive.
		InitDots();
		LoopListViewInitParam param = LoopListViewInitParam.CopyDefaultInitParam();
		param.mSnapVecThreshold = 99999f;
		mLoopListView.mOnBeginDragAction = OnBeginDrag;
		mLoopListView.mOnDragingAction = OnDraging;
		mLoopListView.mOnEndDragAction = OnEndDrag;
		mLoopListView.mOnSnapNearestChanged = OnSnapNearestChanged;
		mLoopListView.InitListView(mPageCount, OnGetItemByIndex, param);
		leftBtn.onClick.AddListener(BtnLeftGo);
		EventTriggerListener.Get(leftBtn.gameObject).onDown += ButtonClick;
		rightBtn.onClick.AddListener(BtnRightGo);
		EventTriggerListener.Get(rightBtn.gameObject).onDown += ButtonClick;
		ShowLastPage();
	}

	private void ButtonClick(GameObject go)
	{
		SoundController.Sound.ButtonClick();
	}

	public void BtnLeftGo()
	{
		int curPageIndex = mLoopListView.CurSnapNearestItemIndex;
		// Out-of-range indexes, such as a negative one, are ignored.
		if (curPageIndex < 0 || curPageIndex >= mPageCount)
		{
			return;
		}
		mLoopListView.SetSnapTargetItemIndex(curPageIndex - 1);
	}

	public void BtnRightGo()
	{
		int curPageIndex = mLoopListView.CurSnapNearestItemIndex;
		if (curPageIndex < 0 || curPageIndex >= mPageCount)
		{
			return;
		}
		mLoopListView.SetSnapTargetItemIndex(curPageIndex + 1);
	}

	void InitDots()
	{
		int dotsRootCount = mDotsRootObj.childCount;
		for(int index = 0; index < dotsRootCount; index++)
		{
			Transform dotElemTf = mDotsRootObj.GetChild(index);
			DotElem dotElem = new DotElem();
			dotElem.mDotElemRoot = dotElemTf.gameObject;
			dotElem.mDotSmall = dotElemTf.Find("dotSmall").gameObject;
			dotElem.mDotBig = dotElemTf.Find("dotBig").gameObject;

			ClickEventListener clickEventListener = ClickEventListener.Get(dotElem.mDotElemRoot.gameObject);
			// Copies index so each closure keeps its own page number; a C# for-loop variable is
			// shared by all iterations, so capturing it directly would give every dot the final
			// value.
			int count = index;
			clickEventListener.SetClickEventHandler((GameObject obj) => {
				OnDotClicked(count);
			});
			mDotElemList.Add(dotElem);
		}
	}

	void OnDotClicked(int index)
	{
		int curPageIndex = mLoopListView.CurSnapNearestItemIndex;
		if (curPageIndex < 0 || curPageIndex >= mPageCount)
		{
			return;
		}	
		if(index == curPageIndex)
		{
			return;
		}
		// Moves only one page toward the clicked dot; e.g. from page 2, clicking dot 5 snaps to
		// page 3.
		if(index > curPageIndex)
		{
			mLoopListView.SetSnapTargetItemIndex(curPageIndex + 1);
		}
		else
		{
			mLoopListView.SetSnapTargetItemIndex(curPageIndex - 1);
		}
	}

	[ContextMenu("showLastPage")]
	void ShowLastPage()
	{
		// Assumes 15 level slots per page, which must match the slot count the page prefab gives
		// OnGetItemByIndex.
		int maxItemInPage = 15;
		int levelCount = 0;
		int page = 0;

		switch (LevelSelectType)
		{
		    case LevelType.Easy:
				levelCount = ProfileManager.userProfile.EasyLevel;
				if(levelCount <= 209)
				{
			        // Finds the page holding the next level: EasyLevel 0 gives ceil(1/15) - 1 = 0,
			        // EasyLevel 14 gives ceil(15/15) - 1 = 0, and EasyLevel 15 gives ceil(16/15) -
			        // 1 = 1.
			        page = Mathf.CeilToInt((float)(levelCount + 1) / maxItemInPage) - 1;
				}
				else
				{
                    // Past the last level it shows the final page: 210 levels / 15 = 14 pages, so
                    // index 13; likewise 150, 90 and 60 levels give 9, 5 and 3.
                    page = 13;
				}
				break;
		    case LevelType.Normal:
				levelCount = ProfileManager.userProfile.NormalLevel;
				if(levelCount <= 149)
				{
			        page = Mathf.CeilToInt((float)(levelCount + 1) / maxItemInPage) - 1;
				}
				else
				{
                    page = 9;
				}
                break;
		    case LevelType.Hard:
				levelCount = ProfileManager.userProfile.HardLevel;
				if(levelCount <= 89)
				{
			        page = Mathf.CeilToInt((float)(levelCount + 1) / maxItemInPage) - 1;
				}
				else
				{
                    page = 5;
				}
                break;
		    case LevelType.Challenge:
				levelCount = ProfileManager.userProfile.ChallengeLevel;
				if(levelCount <= 59)
				{
			        page = Mathf.CeilToInt((float)(levelCount + 1) / maxItemInPage) - 1;
				}
				else
				{
                    page = 3;
				}
                break;
		}
		// If mPageCount is smaller than the page, e.g. 10 against Easy page 13, the view is not
		// moved.
		if(page < 0 || page >= mPageCount)
		{
			return;
		}
		mLoopListView.MovePanelToItemIndex(page,0);	
	}

	IEnumerator JumpPage(int num)
	{
		int curNearestItemIndex = mLoopListView.CurSnapNearestItemIndex;
		while (num > curNearestItemIndex)
		{
			if (curNearestItemIndex < 0 || curNearestItemIndex >= mPageCount)
			{
				mLoopListView.SetSnapTargetItemIndex(curNearestItemIndex + 1);
			}
			curNearestItemIndex++;
			yield return new WaitForSeconds(1f);
		}
		Debug.Log("curNearestItemIndex:" + mLoopListView.CurSnapNearestItemIndex);
	}

	void OnBeginDrag()
	{

	}

	void OnDraging()
	{

	}

	/// <summary>
	/// Chooses the snap page from the release velocity and the position of the current page's left
	/// edge in the viewport. Below a speed of 50 it snaps back to the current page. A positive edge
	/// x with a rightward flick goes back a page, and with a leftward flick it stays. A negative x
	/// is the mirror case, and exactly 0 follows the flick. E.g. v = -300 with the edge at x = -40
	/// snaps to the next page.
	/// </summary>
	void OnEndDrag()
	{
		float v = mLoopListView.ScrollRect.velocity.x;
		int curPageIndex = mLoopListView.CurSnapNearestItemIndex;
		LoopListViewItem2 curItem = mLoopListView.GetShownItemByItemIndex(curPageIndex);
		if(curItem == null)
		{
			// With no shown item at the nearest index there is nothing to snap to, so the pending
			// snap data is dropped.
			mLoopListView.ClearSnapData();
			return;
		}
		if(Mathf.Abs(v) < 50)
		{
			mLoopListView.SetSnapTargetItemIndex(curPageIndex);
		}
		else
		{	
			Vector3 pos = mLoopListView.GetItemCornerPosInViewPort(curItem, ItemCornerEnum.LeftTop);
			if(pos.x > 0)
			{
				if(v > 0)
				{
					mLoopListView.SetSnapTargetItemIndex(curPageIndex-1);
				}
				else
				{
					mLoopListView.SetSnapTargetItemIndex(curPageIndex);
				}
			}
			else if(pos.x < 0)
			{
				if(v > 0)
				{
					mLoopListView.SetSnapTargetItemIndex(curPageIndex);
				}
				else
				{
					mLoopListView.SetSnapTargetItemIndex(curPageIndex + 1);
				}
			}
			else
			{
				if(v > 0)
				{
					mLoopListView.SetSnapTargetItemIndex(curPageIndex - 1);
				}
				else
				{
					mLoopListView.SetSnapTargetItemIndex(curPageIndex + 1);
				}
			}
		}
	}

	void OnSnapNearestChanged(LoopListView2 listView, LoopListViewItem2 item)
	{
		UpdateAllDots();
	}

	void UpdateAllDots()
	{
		int curPageIndex = mLoopListView.CurSnapNearestItemIndex;
		if (curPageIndex < 0 || curPageIndex >= mPageCount)
		{
			return;
		}
		int count = mDotElemList.Count;
		// Pages beyond the number of dot children get no highlight.
		if (curPageIndex >= count)
		{
			return;
		}

		// The current page shows the big dot and all others the small one.
		for(int i = 0; i < count;i++)
		{
			DotElem elem = mDotElemList[i];
			if(i != curPageIndex)
			{
				elem.mDotSmall.SetActive(true);
				elem.mDotBig.SetActive(false);
			}
			else
			{
				elem.mDotSmall.SetActive(false);
				elem.mDotBig.SetActive(true);
			}
		}
	}

	LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int pageIndex)
	{
		if(pageIndex < 0 || pageIndex >= mPageCount)
		{
			return null;
		}
		//创建一个Item对象
		LoopListViewItem2 item = listView.NewListViewItem("ItemPrefab");
		ListItem14 itemScript = item.GetComponent<ListItem14>();

		//初始化Item的子UI对象
		if (item.IsInitHandlerCalled == false)
		{
			// Pooled items are reused across pages, so the flag limits Init to the first use of
			// each item.
			item.IsInitHandlerCalled = true;
			itemScript.Init();
		}
		List<ListItem14Elem> elemList = itemScript.mElemItemList;
		int itemCount = elemList.Count;
		//获取Item的数据，并显示到Item中
		int startIndex = pageIndex * itemCount;
		// Slot i shows data index pageIndex × slot count + i; with 15 slots, page 2 covers 30 to
		// 44.
		int i = 0;
		for (; i < itemCount; ++i)
		{
			ListItem14Elem elemItem = elemList[i];

			ItemData itemData = DataSourceMgr.Get.GetItemDataByIndex(startIndex + i);
			// Data runs out on the last page. The remaining slots are hidden below, since a reused
			// item may still have them active.
			if (itemData == null)
			{
				Debug.Log("break!");
				break;
			}
			elemItem.mRootObj.SetActive(true);
			elemItem.mRootObj.GetComponent<LevelItem>().LevelIndex = itemData.mId;
			elemItem.mRootObj.GetComponent<LevelItem>().Init();
		}
		if(i < itemCount)
		{
			for(; i < itemCount; ++i)
			{
				elemList[i].mRootObj.SetActive(false);
			}
		}
		return item;
	}
}
