/*
 * Turns each horizontal drag into a single page step on the assigned Paging, comparing where the
 * press began with where the drag ended.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class DragScrollRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
    public Paging _paing;
    float startPoint;
    float endPoint;
    public void OnBeginDrag(PointerEventData data) {
        startPoint = data.pressPosition.x;
    }
	
    public void OnEndDrag(PointerEventData data) {
        endPoint = data.position.x;
        if (endPoint > startPoint) Left();
        // Equal x values trigger no step.
        if (endPoint < startPoint) Right();
    }
    void Right(){
        _paing.JumpToNextPage();
    }
    void Left(){
        _paing.JumpToPreviousPage();
    }
}
