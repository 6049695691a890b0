// Stand-in of UnityEngine.UI's ScrollRect: drags move the content (no inertia, no layout); a moved content fires onValueChanged.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Moves the content by drag deltas and reports moves through onValueChanged.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        bool m_Dragging;
        Vector3 m_LastContentPos;
        bool m_HasLast;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        // (0,0) = content at its left/bottom end, (1,1) = right/top end, as in Unity.
        public Vector2 normalizedPosition
        {
            get
            {
                if (m_Content == null) return Vector2.zero;
                Rect c = m_Content.rect, v = ViewRect.rect;
                Vector2 cMin = new Vector2(m_Content.localPosition.x + c.x, m_Content.localPosition.y + c.y);
                return new Vector2(Norm(v.x - cMin.x, c.width - v.width), Norm(v.y - cMin.y, c.height - v.height));
            }
        }

        static float Norm(float offset, float range)
        {
            if (range <= 0f) return offset > 0.001f ? 1f : 0f;
            return offset / range;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || m_Content == null) return;
            Vector2 d = eventData.delta;
            Vector2 pos = m_Content.anchoredPosition + new Vector2(m_Horizontal ? d.x : 0f, m_Vertical ? d.y : 0f);
            // Elastic here behaves like Unrestricted, with no overshoot or spring-back as in
            // Unity.
            if (m_MovementType == MovementType.Clamped) pos = Clamp(pos);
            if (pos != m_Content.anchoredPosition) { m_Content.anchoredPosition = pos; UpdateMoved(); }
        }

        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        public virtual void StopMovement() { }  // no inertia here

        /// <summary>
        /// The content is clamped as if anchored at the viewport's top-left corner, whereas Unity
        /// clamps with the content's and viewport's actual bounds.
        /// </summary>
        Vector2 Clamp(Vector2 pos)
        {
            Rect c = m_Content.rect, v = ViewRect.rect;
            float maxX = Mathf.Max(0f, c.width - v.width), maxY = Mathf.Max(0f, c.height - v.height);
            return new Vector2(Mathf.Clamp(pos.x, -maxX, 0f), Mathf.Clamp(pos.y, 0f, maxY));
        }

        void UpdateMoved()
        {
            m_LastContentPos = m_Content.localPosition;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        // Content moved by a script since the last frame: tell the listeners, like Unity's LateUpdate does.
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            if (!m_HasLast) { m_HasLast = true; m_LastContentPos = m_Content.localPosition; }
            else if (m_Content.localPosition != m_LastContentPos) UpdateMoved();
        }
    }
}
