// Stand-in for Unity's Transform and RectTransform (no rotation) and RectTransformUtility.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parent_; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 lossyScale
        {
            get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
            set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parent_) return;
            Vector3 pos = position, scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                localPosition = p == null ? pos : p.InverseTransformPoint(pos);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
            bool now = gameObject.activeInHierarchy;
            if (was && !now) Runtime.Deactivate(gameObject);
            else if (!was && now && !Runtime.building) Runtime.Activate(gameObject);
        }
        public void SetAsLastSibling() { if (parent_ != null) { parent_.children.Remove(this); parent_.children.Add(this); } }

        /// <summary>A child by name or by a path "a/b", inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        internal IEnumerable<GameObject> Walk()
        {
            yield return gameObject;
            foreach (Transform c in children.ToList())
                foreach (GameObject g in c.Walk()) yield return g;
        }
        public string Path { get { return parent_ == null ? gameObject.name : parent_.Path + "/" + gameObject.name; } }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Unlike Unity, where anchoredPosition is measured from the anchors and depends on the
        /// pivot, this stub reads and writes localPosition's x and y directly.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the result is always true. Unity uses the camera to project
        /// the point and returns false when it cannot reach the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
        /// <summary>
        /// The camera is ignored, x and y are copied from the screen point, and the result is
        /// always true. Unity projects through the camera onto the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
