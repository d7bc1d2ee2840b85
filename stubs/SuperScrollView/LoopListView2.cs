// Replacement for the SuperScrollView plug-in: LoopListView2 is a horizontal list of pages one
// viewport wide that makes items on demand from its prefab list, pools them, snaps over a few
// frames and reports the nearest page; with ListItem14, ClickEventListener and the level data source.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SuperScrollView
{
    public enum ItemCornerEnum { LeftBottom, LeftTop, RightTop, RightBottom }

    public class LoopListViewInitParam
    {
        public float mSnapVecThreshold = 145;
        public static LoopListViewInitParam CopyDefaultInitParam() { return new LoopListViewInitParam(); }
    }

    [Serializable]
    public class ItemPrefabConfData { public GameObject mItemPrefab; }

    public class LoopListViewItem2 : MonoBehaviour
    {
        public bool IsInitHandlerCalled;
        public int ItemIndex = -1;
        public string ItemPrefabName;
    }

    public class LoopListView2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();
        public Action mOnBeginDragAction, mOnDragingAction, mOnEndDragAction;
        public Action<LoopListView2, LoopListViewItem2> mOnSnapNearestChanged;

        Func<LoopListView2, int, LoopListViewItem2> onGetItem;
        readonly Dictionary<int, LoopListViewItem2> shown = new Dictionary<int, LoopListViewItem2>();
        readonly List<LoopListViewItem2> pool = new List<LoopListViewItem2>();
        int count, nearest = -1, snapTarget = -1;
        float offset;

        public ScrollRect ScrollRect { get { return GetComponent<ScrollRect>(); } }
        float Width { get { return ((RectTransform)transform).sizeDelta.x; } }
        Transform Content { get { ScrollRect s = ScrollRect; return s != null && s.content != null ? s.content : transform; } }
        public int CurSnapNearestItemIndex { get { return nearest; } }

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, LoopListViewInitParam param = null)
        {
            // The param argument is ignored here, so its mSnapVecThreshold has no effect.
            count = itemTotalCount;
            onGetItem = onGetItemByIndex;
            Refresh();
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            LoopListViewItem2 item = pool.FirstOrDefault(p => p.ItemPrefabName == itemPrefabName);
            if (item != null) { pool.Remove(item); item.gameObject.SetActive(true); return item; }
            GameObject prefab = mItemPrefabDataList.Select(d => d.mItemPrefab).FirstOrDefault(p => p != null && p.name == itemPrefabName);
            if (prefab == null) return null;
            GameObject go = Instantiate(prefab);
            go.name = itemPrefabName;
            go.transform.SetParent(Content, false);
            go.SetActive(true);
            item = go.GetComponent<LoopListViewItem2>() ?? go.AddComponent<LoopListViewItem2>();
            item.ItemPrefabName = itemPrefabName;
            return item;
        }

        public void MovePanelToItemIndex(int itemIndex, float offset)
        {
            snapTarget = -1;
            this.offset = Mathf.Clamp(itemIndex, 0, Math.Max(0, count - 1)) * Width - offset;
            Refresh();
        }
        public void SetSnapTargetItemIndex(int itemIndex) { snapTarget = Mathf.Clamp(itemIndex, 0, Math.Max(0, count - 1)); }
        public void ClearSnapData() { snapTarget = -1; }

        public LoopListViewItem2 GetShownItemByItemIndex(int index) { return shown.TryGetValue(index, out LoopListViewItem2 item) ? item : null; }
        public Vector3 GetItemCornerPosInViewPort(LoopListViewItem2 item, ItemCornerEnum corner)
        {
            // Only x, along the single horizontal axis, is computed; y and z are always 0 whatever
            // the corner, where the plug-in gives the corner's full position.
            float left = item.ItemIndex * Width - offset;
            bool right = corner == ItemCornerEnum.RightTop || corner == ItemCornerEnum.RightBottom;
            return new Vector3(right ? left + Width : left, 0, 0);
        }

        void Update()
        {
            if (snapTarget < 0) return;
            float goal = snapTarget * Width, step = Width / 5;
            offset = Math.Abs(goal - offset) <= step ? goal : offset + Math.Sign(goal - offset) * step;
            if (offset == goal) snapTarget = -1;
            Refresh();
        }

        /// <summary>Shows the pages that lie in the viewport, recycles the others, reports a new nearest page.</summary>
        void Refresh()
        {
            if (onGetItem == null || Width <= 0) return;
            int first = (int)Math.Floor(offset / Width + 0.0001f), last = (int)Math.Ceiling((offset + Width) / Width - 0.0001f) - 1;
            foreach (int i in shown.Keys.ToList())
                if (i < first || i > last) { pool.Add(shown[i]); shown[i].gameObject.SetActive(false); shown.Remove(i); }
            for (int i = Math.Max(0, first); i <= Math.Min(count - 1, last); i++)
            {
                if (!shown.TryGetValue(i, out LoopListViewItem2 item))
                {
                    item = onGetItem(this, i);
                    if (item == null) continue;
                    item.ItemIndex = i;
                    shown[i] = item;
                }
                item.transform.localPosition = new Vector3(i * Width - offset, 0, 0);
            }
            int near = count == 0 ? -1 : Mathf.Clamp((int)Math.Round(offset / Width), 0, count - 1);
            if (near != nearest)
            {
                nearest = near;
                mOnSnapNearestChanged?.Invoke(this, GetShownItemByItemIndex(near));
            }
        }

        public void OnBeginDrag(PointerEventData e) { snapTarget = -1; mOnBeginDragAction?.Invoke(); }
        public void OnDrag(PointerEventData e)
        {
            offset = Mathf.Clamp(offset - e.delta.x, 0, Math.Max(0, count - 1) * Width);
            if (ScrollRect != null) ScrollRect.velocity = new Vector2(e.delta.x / Time.deltaTime, 0);
            Refresh();
            mOnDragingAction?.Invoke();
        }
        /// <summary>
        /// Ending a drag starts no snap here; one starts only through SetSnapTargetItemIndex, where
        /// the plug-in, with item snapping on, snaps to the nearest item when the drag ends.
        /// </summary>
        public void OnEndDrag(PointerEventData e) { mOnEndDragAction?.Invoke(); }
    }

    public class ListItem14Elem { public GameObject mRootObj; }

    public class ListItem14 : MonoBehaviour
    {
        public List<ListItem14Elem> mElemItemList = new List<ListItem14Elem>();
        /// <summary>One element for each child slot.</summary>
        public void Init()
        {
            mElemItemList.Clear();
            foreach (Transform child in transform) mElemItemList.Add(new ListItem14Elem { mRootObj = child.gameObject });
        }
    }

    public class ClickEventListener : MonoBehaviour, IPointerClickHandler
    {
        Action<GameObject> handler;
        public static ClickEventListener Get(GameObject obj) { return obj.GetComponent<ClickEventListener>() ?? obj.AddComponent<ClickEventListener>(); }
        public void SetClickEventHandler(Action<GameObject> h) { handler = h; }
        public void OnPointerClick(PointerEventData e) { handler?.Invoke(gameObject); }
    }

    public class ItemData { public int mId; }

    public class DataSourceMgr
    {
        public static readonly DataSourceMgr Get = new DataSourceMgr();
        public int TotalItemCount = 210;
        public ItemData GetItemDataByIndex(int index) { return index < 0 || index >= TotalItemCount ? null : new ItemData { mId = index }; }
    }
}
