// Stand-in for Unity UI (UnityEngine.UI), its events (UnityEngine.Events) and the event system
// (UnityEngine.EventSystems): graphics with a real vertex store, buttons, canvas groups, scroll
// rects and pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy(Dictionary<Object, Object> map);
    }

    /// <summary>Listeners added in code are not copied by Instantiate; persistent ones (wired as the inspector would) are,
    /// and a copy's call on an object of the cloned hierarchy targets that object's clone.</summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        readonly List<(Object target, UnityAction<Object> call)> persistent = new List<(Object, UnityAction<Object>)>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.Remove(a); }
        public void AddPersistentListener(UnityAction a) { persistent.Add((null, t => a())); }
        public void AddPersistentListener(Object target, UnityAction<Object> call) { persistent.Add((target, call)); }
        public void Invoke() { foreach (UnityAction a in persistent.Select(p => (UnityAction)(() => p.call(p.target))).Concat(listeners).ToList()) a(); }
        internal override UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            e.persistent.AddRange(persistent.Select(p => (p.target != null && map.TryGetValue(p.target, out Object m) ? m : p.target, p.call)));
            return e;
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount { get { return verts.Count; } }
        public int currentIndexCount { get { return indices.Count; } }
        public void AddVert(UIVertex v) { verts.Add(v); }
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void SetUIVertex(UIVertex v, int i) { verts[i] = v; }
        /// <summary>One vertex for each index: six for each quad.</summary>
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(indices.Select(i => verts[i])); }
        public IList<UIVertex> Vertices { get { return verts; } }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper vh); }

    public abstract class BaseMeshEffect : MonoBehaviour, IMeshModifier
    {
        public bool IsActive() { return isActiveAndEnabled; }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>Builds the mesh and runs the mesh effects of this GameObject on it.</summary>
        public VertexHelper BuildMesh()
        {
            var vh = new VertexHelper();
            PopulateMesh(vh);
            foreach (IMeshModifier m in gameObject.GetComponents().OfType<IMeshModifier>())
                m.ModifyMesh(vh);
            return vh;
        }
        protected void AddQuad(VertexHelper vh, float x0, float y0, float x1, float y1)
        {
            int start = vh.currentVertCount;
            vh.AddVert(new UIVertex { position = new Vector3(x0, y1), color = color });
            vh.AddVert(new UIVertex { position = new Vector3(x1, y1), color = color });
            vh.AddVert(new UIVertex { position = new Vector3(x1, y0), color = color });
            vh.AddVert(new UIVertex { position = new Vector3(x0, y0), color = color });
            vh.AddTriangle(start, start + 1, start + 2);
            vh.AddTriangle(start + 2, start + 3, start);
        }
        /// <summary>
        /// The quad is centred on the origin and sized by sizeDelta alone, so pivot and anchors
        /// have no effect. Unity's Graphic builds its quad from the pixel-adjusted rect, which
        /// honours the pivot.
        /// </summary>
        protected virtual void PopulateMesh(VertexHelper vh)
        {
            Vector2 s = ((RectTransform)transform).sizeDelta;
            AddQuad(vh, -s.x / 2, -s.y / 2, s.x / 2, s.y / 2);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite, overrideSprite;
        public float fillAmount = 1;
        /// <summary>
        /// This stub leaves the size unchanged, whereas Unity resizes the RectTransform to the
        /// sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
        public Sprite shownSprite { get { return overrideSprite != null ? overrideSprite : sprite; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        /// <summary>One quad a character, each fontSize wide.</summary>
        protected override void PopulateMesh(VertexHelper vh)
        {
            for (int i = 0; i < text.Length; i++) AddQuad(vh, i * fontSize, 0, (i + 1) * fontSize, fontSize);
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content, viewport;
        public Vector2 velocity;
        float normalized;
        /// <summary>0 shows the content's left end and 1 its right end in the viewport.</summary>
        public float horizontalNormalizedPosition
        {
            get { return normalized; }
            set
            {
                normalized = value;
                if (content == null) return;
                float slack = Slack();
                content.localPosition = new Vector3(slack / 2 - Mathf.Max(0, slack) * value, content.localPosition.y, content.localPosition.z);
            }
        }
        /// <summary>How much wider the content is than the viewport.</summary>
        float Slack() { return content.sizeDelta.x - (viewport ?? (RectTransform)transform).sizeDelta.x; }
        public virtual void OnBeginDrag(PointerEventData e) { }
        /// <summary>
        /// Unity's ScrollRect moves elastically, keeps inertia and can scroll vertically. This stub
        /// scrolls horizontally only, clamps to 0..1 with no overshoot and never updates velocity.
        /// </summary>
        public virtual void OnDrag(PointerEventData e)
        {
            if (content == null) return;
            float slack = Slack();
            if (slack > 0) normalized = Mathf.Clamp01(normalized - e.delta.x / slack);
            horizontalNormalizedPosition = normalized;
        }
        public virtual void OnEndDrag(PointerEventData e) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
        public Camera pressEventCamera, enterEventCamera;
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>Delivers an event to the first object from the target up that handles it, to active and enabled components only.</summary>
    public static class ExecuteEvents
    {
        /// <summary>
        /// This stub climbs the parents and returns the object that handled the event, as Unity's
        /// ExecuteHierarchy does. Unity's Execute calls only the target object itself and returns a
        /// bool.
        /// </summary>
        public static GameObject Execute<T>(GameObject target, Action<T, PointerEventData> call, PointerEventData data) where T : IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled) && t.gameObject.activeInHierarchy).ToList();
                if (handlers.Count == 0) continue;
                foreach (Component c in handlers) call((T)(object)c, data);
                return t.gameObject;
            }
            return null;
        }
    }
}
