// Stand-in for Unity's engine (not Unity's code): a scroll view moves its content with a drag, kept
// inside the view (no inertia, no elastic bounce), and tells its normalized position when it moves.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        private RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        /// <summary>The view's and the content's rectangles, both in the view's space.</summary>
        private void Bounds(out Rect view, out Rect content)
        {
            var viewRect = ViewRect;
            view = viewRect.rect;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            var a = viewRect.InverseTransformPoint(corners[0]);
            var b = viewRect.InverseTransformPoint(corners[2]);
            content = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        /// <summary>0 when the content's start is at the view's start, 1 when its end is at the view's end.</summary>
        private float GetNormalized(int axis)
        {
            if (m_Content == null) return 0f;
            Rect view, content;
            Bounds(out view, out content);
            float viewMin = axis == 0 ? view.xMin : view.yMin, contentMin = axis == 0 ? content.xMin : content.yMin;
            float range = axis == 0 ? content.width - view.width : content.height - view.height;
            if (range <= 0) return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / range;
        }

        private void SetNormalized(float value, int axis)
        {
            if (m_Content == null) return;
            Rect view, content;
            Bounds(out view, out content);
            float viewMin = axis == 0 ? view.xMin : view.yMin, contentMin = axis == 0 ? content.xMin : content.yMin;
            float range = axis == 0 ? content.width - view.width : content.height - view.height;
            float shift = (viewMin - value * range) - contentMin;
            MoveContent(axis == 0 ? new Vector3(shift, 0) : new Vector3(0, shift));
        }

        /// <summary>Moves the content by an offset given in the view's space, then tells the listeners.</summary>
        private void MoveContent(Vector3 offsetInView)
        {
            if (offsetInView == Vector3.zero) return;
            var viewRect = ViewRect;
            m_Content.position = m_Content.position + (viewRect.TransformPoint(offsetInView) - viewRect.TransformPoint(Vector3.zero));
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        /// <summary>Nothing glides here, so there is no movement to stop.</summary>
        public void StopMovement() { }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        /// <summary>The content follows the pointer, kept inside the view on each axis.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null || !isActiveAndEnabled) return;
            var viewRect = ViewRect;
            var d = viewRect.InverseTransformPoint(eventData.position) - viewRect.InverseTransformPoint(eventData.position - eventData.delta);
            Rect view, content;
            Bounds(out view, out content);
            d.x = Limit(d.x, view.xMin, view.xMax, content.xMin, content.xMax);
            d.y = Limit(d.y, view.yMin, view.yMax, content.yMin, content.yMax);
            MoveContent(new Vector3(d.x, d.y));
        }

        private static float Limit(float d, float viewMin, float viewMax, float contentMin, float contentMax)
        {
            float a = viewMin - contentMin, b = viewMax - contentMax;
            return Mathf.Clamp(d, Math.Min(a, b), Math.Max(a, b));
        }
    }
}
