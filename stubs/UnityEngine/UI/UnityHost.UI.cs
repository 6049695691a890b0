// Stand-in of Unity's input side: the host's UI entry points (a tap through the event-system interfaces, typing, the phone's native shell).
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        // Gets every currentActivity.Call(method, args) / Call<T>; returns the value of Call<T> (type = typeof(T), null for void calls).
        public static Func<string, object[], Type, object> NativeShell;

        // True while the scene has an EventSystem but none is enabled (SelbenexView turns it off during a transition): taps are ignored then.
        public static bool InputBlocked { get { return EventSystem.InputBlocked; } }

        // A tap on go: enter, down, up, click, exit; each goes to the nearest object from go upwards that handles it.
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            if (InputBlocked)
            {
                Debug.LogWarning("UnityHost.Click: input is blocked (no EventSystem enabled), tap ignored: " + go.name);
                return;
            }
            Vector2 pos = go.transform.position;
            var data = new PointerEventData(EventSystem.current)
            {
                position = pos, eligibleForClick = true, pointerEnter = go
            };
            for (Transform t = go.transform; t != null; t = t.parent)
                ExecuteOn<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            data.pointerPress = ExecuteUp<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            ExecuteUp<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            // The click goes to the nearest click handler even when another object took the press.
            // Unity's input module sends it only when both are the same object.
            ExecuteUp<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            data.eligibleForClick = false;
            data.pointerPress = null;
            for (Transform t = go.transform; t != null; t = t.parent)
                ExecuteOn<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            data.pointerEnter = null;
        }

        // A drag on go by delta: begin, drag, end, all to the nearest object from go upwards that handles drags (as Unity's pointerDrag).
        public static void Drag(GameObject go, Vector2 delta)
        {
            if (go == null || !go.activeInHierarchy || InputBlocked) return;
            var data = new PointerEventData(EventSystem.current) { position = go.transform.position, delta = delta, pressPosition = (Vector2)go.transform.position - delta, dragging = true };
            GameObject target = ExecuteUp<IDragHandler>(go, h => { });
            if (target == null) return;
            ExecuteOn<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            ExecuteOn<IDragHandler>(target, h => h.OnDrag(data));
            data.dragging = false;
            ExecuteOn<IEndDragHandler>(target, h => h.OnEndDrag(data));
        }

        // Enters text in the InputField on go: sets text (onValueChanged), then ends the edit (onEndEdit).
        public static void Type(GameObject go, string text)
        {
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null || !go.activeInHierarchy || !field.IsInteractable())
            {
                Debug.LogError("UnityHost.Type: no active, interactable InputField on " + (go != null ? go.name : "null"));
                return;
            }
            try { field.HostType(text); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Runs the action on the enabled components of the nearest object from go upwards that has one; returns that object.
        internal static GameObject ExecuteUp<T>(GameObject go, Action<T> action) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (ExecuteOn(t.gameObject, action)) return t.gameObject;
            return null;
        }

        internal static bool ExecuteOn<T>(GameObject go, Action<T> action) where T : class
        {
            bool any = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                T handler = c as T;
                if (handler == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                any = true;
                try { action(handler); }
                catch (Exception e) { Debug.LogException(e); }   // like Unity's event system
            }
            return any;
        }
    }
}
