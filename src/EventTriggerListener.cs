using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises onDown with the pressed GameObject. Get adds the listener to an object that has none.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerDownHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onDown;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }
}
