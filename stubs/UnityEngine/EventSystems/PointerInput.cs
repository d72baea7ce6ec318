// Stand-in for the pointer part of uGUI's EventSystem, StandaloneInputModule and ExecuteEvents (Unity
// engine, not available here): one finger pressed, moved and lifted on a named object, raising the
// handlers as Unity does: a handler is every enabled component of the first object up the hierarchy
// that implements it; up goes to the pressed object; a click needs down and up on the same handler.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        public const float DragThreshold = 10;   // EventSystem.pixelDragThreshold
        static PointerEventData finger;           // the pointer held down, if any
        static readonly List<GameObject> hovered = new List<GameObject>();

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var l = new List<T>();
            if (go != null) foreach (var h in go.GetComponents<T>()) if (!(h is Behaviour b) || b.isActiveAndEnabled) l.Add(h);
            return l;
        }
        static bool Execute<T>(GameObject go, Action<T> f) where T : class
        {
            var hs = Handlers<T>(go);
            foreach (var h in hs) try { f(h); } catch (Exception e) { Debug.LogException(e); }
            return hs.Count > 0;
        }
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (var t = go == null ? null : go.transform; t != null; t = t.parent) if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        // A screen-space canvas puts UI objects at their screen pixel position.
        static Vector2 ScreenPoint(GameObject go) => new Vector2(go.transform.position.x, go.transform.position.y);

        public static void Down(GameObject go)
        {
            if (finger != null) Up(finger.pointerPressRaycast.gameObject);
            var pos = ScreenPoint(go);
            var d = finger = new PointerEventData { pointerId = 0, position = pos, eligibleForClick = true,
                pointerPressRaycast = new RaycastResult { gameObject = go, screenPosition = pos } };
            for (var t = go.transform; t != null; t = t.parent)
            {
                hovered.Add(t.gameObject);
                Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(d));
            }
            var press = Handler<IPointerDownHandler>(go);
            if (press != null) Execute<IPointerDownHandler>(press, h => h.OnPointerDown(d));
            d.pointerPress = press ?? Handler<IPointerClickHandler>(go);
            d.pointerDrag = Handler<IDragHandler>(go);
        }

        public static void Move(Vector2 delta)
        {
            var d = finger;
            if (d == null) return;
            d.delta = delta;
            d.position = d.position + delta;
            if (d.pointerDrag == null) return;
            if (!d.dragging && (d.position - d.pointerPressRaycast.screenPosition).magnitude >= DragThreshold)
            {
                Execute<IBeginDragHandler>(d.pointerDrag, h => h.OnBeginDrag(d));
                d.dragging = true;
            }
            if (!d.dragging) return;
            if (d.pointerPress != d.pointerDrag)
            {
                Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
                d.eligibleForClick = false;
                d.pointerPress = null;
            }
            Execute<IDragHandler>(d.pointerDrag, h => h.OnDrag(d));
        }

        // Lifts the finger over go; false if no finger was down.
        public static bool Up(GameObject go)
        {
            var d = finger;
            if (d == null) return false;
            finger = null;
            d.delta = Vector2.zero;
            Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
            if (d.eligibleForClick && d.pointerPress != null && d.pointerPress == Handler<IPointerClickHandler>(go))
                Execute<IPointerClickHandler>(d.pointerPress, h => h.OnPointerClick(d));
            if (d.dragging) Execute<IEndDragHandler>(d.pointerDrag, h => h.OnEndDrag(d));
            foreach (var g in hovered.ToArray()) Execute<IPointerExitHandler>(g, h => h.OnPointerExit(d));
            hovered.Clear();
            return true;
        }

        public static void Click(GameObject go) { Down(go); Up(go); }

        // Press, move by delta (screen pixels) in a few steps one frame apart, lift. A finger already held
        // (Down without Up) is moved instead and stays down.
        public static void Drag(GameObject go, Vector2 delta, int steps = 5)
        {
            bool held = finger != null;
            if (!held) Down(go);
            for (int i = 0; i < steps; i++) { Engine.Frame(); Move(delta * (1f / steps)); }
            Engine.Frame();
            if (!held) Up(go);
        }
    }
}
