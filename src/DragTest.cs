/*
 * Moves a UI element with the pointer while keeping the grab point fixed: begin-drag records the
 * offset between the element and the pointer's world point, and later calls place the element at
 * pointer plus offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragTest : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler {

    private bool isDrag;
    private Vector3 offset = Vector3.zero;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Cleared so the next position call records the offset instead of moving.
        isDrag = false;
        this.SetDragObjectPostion(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        this.SetDragObjectPostion(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // isDrag is still true here, so this applies one final move.
        this.SetDragObjectPostion(eventData);
    }

    void SetDragObjectPostion(PointerEventData eventData)
    {
        RectTransform rect = GetComponent<RectTransform>();

        Vector3 screenPos;

        // If the pointer cannot be projected onto the rectangle's plane, nothing changes.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out screenPos)) 
        {
            if (this.isDrag)
            {
                rect.position = screenPos + offset;
            }
            else
            {
                // Element at (100,50,0) and pointer at (90,40,0) give offset (10,10,0).
                offset = rect.position - screenPos;
            }
           
        }
    }

}
