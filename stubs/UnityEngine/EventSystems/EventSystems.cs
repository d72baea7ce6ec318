// Stand-in for UnityEngine.EventSystems (Unity engine, not available here): the pointer and drag
// handler interfaces, PointerEventData, RaycastResult, UIBehaviour, BaseRaycaster and EventTrigger
// with its entries. The events are raised by PointerInput (the input module's part).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        // The input module's bookkeeping (Unity keeps the same on PointerEventData).
        internal GameObject pointerPress, pointerDrag;
        internal bool eligibleForClick, dragging;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }


    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
        Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    /// <summary>
    /// Implements only the pointer and drag handlers, so entries for Drop, Scroll, UpdateSelected,
    /// Select, Deselect, Move, InitializePotentialDrag, Submit and Cancel never fire here, while
    /// Unity's EventTrigger implements those handler interfaces too.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> _triggers;
        public List<Entry> triggers => _triggers ?? (_triggers = new List<Entry>());

        void Run(EventTriggerType id, BaseEventData data)
        {
            // An entry whose callback is null throws here, whereas Unity's EventTrigger skips it.
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public virtual void OnPointerEnter(PointerEventData d) => Run(EventTriggerType.PointerEnter, d);
        public virtual void OnPointerExit(PointerEventData d) => Run(EventTriggerType.PointerExit, d);
        public virtual void OnPointerDown(PointerEventData d) => Run(EventTriggerType.PointerDown, d);
        public virtual void OnPointerUp(PointerEventData d) => Run(EventTriggerType.PointerUp, d);
        public virtual void OnPointerClick(PointerEventData d) => Run(EventTriggerType.PointerClick, d);
        public virtual void OnBeginDrag(PointerEventData d) => Run(EventTriggerType.BeginDrag, d);
        public virtual void OnDrag(PointerEventData d) => Run(EventTriggerType.Drag, d);
        public virtual void OnEndDrag(PointerEventData d) => Run(EventTriggerType.EndDrag, d);
    }
}
