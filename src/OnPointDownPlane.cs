/*
 * Forwards each pointer press on this object to GameManager.PointDownAction, passing the press
 * raycast's screen position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointDownPlane : MonoBehaviour, IPointerDownHandler{
    public void OnPointerDown(PointerEventData eventData) {
        Debug.LogWarning(eventData.position);
        GameManager.Instance.PointDownAction(eventData.pointerPressRaycast.screenPosition);
    }
}
