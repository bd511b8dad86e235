// Not part of Unity's API: the host's pointer, as the input module would deliver it (tap, drag, typing) to the UI under a given object.
using System;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class UIInput
    {
        // The object from go upward whose enabled components handle T, as the event system looks it up.
        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Receivers<T>(t.gameObject).Any())
                    return t.gameObject;
            return null;
        }

        static T[] Receivers<T>(GameObject go) where T : class
        {
            return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToArray();
        }

        // Calls each receiver of T on go; true when one that can act received it (a Selectable only when interactable).
        static bool Send<T>(GameObject go, Action<T> call) where T : class
        {
            bool received = false;
            if (go == null)
                return false;
            foreach (T handler in Receivers<T>(go))
            {
                if (!(handler is Selectable s) || s.IsInteractable())
                    received = true;
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return received;
        }

        static bool Reachable(GameObject go)
        {
            return go != null && go.activeInHierarchy && CanvasGroup.Allows(go, true);
        }

        // A press on go: the selection moves to the pressed object's Selectable (or is cleared); returns the pressed handler object.
        static GameObject Press(GameObject go, PointerEventData data)
        {
            GameObject pressed = HandlerOf<IPointerDownHandler>(go) ?? HandlerOf<IPointerClickHandler>(go);
            EventSystem system = EventSystem.current;
            GameObject selectable = HandlerOf<Selectable>(go);
            if (selectable != system.currentSelectedGameObject)
                system.SetSelectedGameObject(null, data);
            if (pressed != null)
                Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
            return pressed;
        }

        // A tap on go: pointer down, up and click on the handlers from go upward, as a Button, Toggle or EventTrigger receives it.
        public static bool Click(GameObject go)
        {
            if (!Reachable(go))
                return false;
            var data = new PointerEventData(EventSystem.current);
            GameObject pressed = Press(go, data);
            if (pressed == null)
                return NguiClick(go);
            bool received = Receivers<IPointerDownHandler>(pressed).Any(h => !(h is Selectable s) || s.IsInteractable());
            Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (pressed == HandlerOf<IPointerClickHandler>(go))
                received |= Send<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
            return received;
        }

        // Where no uGUI handler takes the tap, NGUI's way: the message OnClick to the tapped object (its UIEventListener and the
        // like), unless its collider is off.
        static bool NguiClick(GameObject go)
        {
            if (go.GetComponents<Collider>().Any(c => !c.enabled))
                return false;
            bool received = false;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled)
                    received |= Engine.Call(b, "OnClick", null, false);
            return received;
        }

        // A drag across go by delta in the given number of steps: begin, drag and end on the drag handler from go upward; no click follows.
        public static bool Drag(GameObject go, Vector2 delta, int steps = 1)
        {
            if (!Reachable(go))
                return false;
            var data = new PointerEventData(EventSystem.current);
            GameObject pressed = Press(go, data);
            GameObject dragged = HandlerOf<IDragHandler>(go);
            bool received = false;
            if (dragged != null)
            {
                Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
                steps = Math.Max(1, steps);
                for (int i = 0; i < steps; i++)
                {
                    data.delta = delta / steps;
                    data.position += data.delta;
                    received |= Send<IDragHandler>(dragged, h => h.OnDrag(data));
                }
                data.delta = Vector2.zero;
                Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            }
            if (pressed != null)
                Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            return received;
        }

        // Typing into the InputField on go: it is selected, its text is replaced (onValueChanged) and editing ends (onEndEdit).
        public static bool Type(GameObject go, string text)
        {
            InputField field = go == null ? null : go.GetComponents<InputField>().FirstOrDefault();
            if (field == null || !Reachable(go) || !field.IsActive() || !field.IsInteractable())
                return false;
            EventSystem.current.SetSelectedGameObject(go);
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }
    }
}
