/*
 * Turns five Unity pointer and drag interfaces into public delegate fields. Each delegate is
 * called with the owning GameObject and the event data, but only when it has been assigned. Get
 * returns the existing component or adds one, so repeated calls on one object share a single
 * listener and its delegates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selbenex
{
    /// <summary>
    /// 事件监听：挂在任意UI对象上，把按下、抬起、进入、拖动、拖动结束转成委托
    /// </summary>
    public class SelbenexEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// The GameObject argument lets one handler tell which object fired when it serves several.
        /// </summary>
        public delegate void VoidDelegate(GameObject go, PointerEventData eventData);

        public VoidDelegate onDown;
        public VoidDelegate onUp;
        public VoidDelegate onEnter;
        public VoidDelegate onDrag;
        public VoidDelegate onDragEnd;

        //取得对象上的监听，没有时添加
        public static SelbenexEventListener Get(GameObject go)
        {
            SelbenexEventListener listener = go.GetComponent<SelbenexEventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<SelbenexEventListener>();
            }
            return listener;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Unassigned delegates are skipped, so any subset of the five events can be used.
            if (onDown != null) onDown(gameObject, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null) onUp(gameObject, eventData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null) onEnter(gameObject, eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null) onDrag(gameObject, eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (onDragEnd != null) onDragEnd(gameObject, eventData);
        }
    }
}
