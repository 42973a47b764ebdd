// Stand-in for Unity's engine (not Unity's code): the event system reads the pointer from Input each
// frame (before Update) and hands it to the topmost object under it (StandIn.UIRaycaster): enter and
// down on press, up, click and exit on release, to the object hit or the first one above it with that
// handler; begin drag, drag and end drag to the drag handler once the pointer has moved 10 px. When the
// drag goes to another object than the pressed one, that one gets up at once and no click (as Unity).
// The engine makes one when the scene has none and the pointer is used.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private const float DragThreshold = 10f;
        private static EventSystem _current;

        public static EventSystem current
        {
            get { if (!_current) _current = FindObjectOfType<EventSystem>(); return _current; }
        }

        private PointerEventData _pointer;
        private GameObject _enter, _press, _drag;
        private Vector2 _pressPosition, _lastPosition;
        private bool _dragging, _eligibleForClick;

        protected override void OnEnable() { if (!_current) _current = this; }

        /// <summary>One frame of pointer handling.</summary>
        internal void Process()
        {
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) Press(pos);
            if (_pointer == null) return;
            _pointer.delta = pos - _lastPosition;
            _pointer.position = pos;
            _lastPosition = pos;
            if (!Input.GetMouseButton(0)) { Release(pos); return; }
            if (_drag == null) return;
            if (!_dragging && (pos - _pressPosition).magnitude >= DragThreshold)
            {
                ExecuteEvents.Execute<IBeginDragHandler>(_drag, _pointer, (h, e) => h.OnBeginDrag(e));
                _dragging = true;
                if (_press != null && _press != _drag)
                {
                    ExecuteEvents.Execute<IPointerUpHandler>(_press, _pointer, (h, e) => h.OnPointerUp(e));
                    _eligibleForClick = false;
                    _press = null;
                }
            }
            if (_dragging && _pointer.delta != Vector2.zero)
                ExecuteEvents.Execute<IDragHandler>(_drag, _pointer, (h, e) => h.OnDrag(e));
        }

        private void Press(Vector2 pos)
        {
            _pointer = new PointerEventData(this) { pointerId = 0, position = pos, delta = Vector2.zero };
            _pressPosition = _lastPosition = pos;
            _dragging = false;
            _eligibleForClick = true;
            var go = StandIn.UIRaycaster.Raycast(pos).FirstOrDefault();
            _enter = _press = _drag = null;
            if (go == null) return;
            _enter = ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(go, _pointer, (h, e) => h.OnPointerEnter(e));
            _press = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, _pointer, (h, e) => h.OnPointerDown(e))
                     ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            _drag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
        }

        private void Release(Vector2 pos)
        {
            var p = _pointer;
            _pointer = null;
            if (_press != null)
                ExecuteEvents.Execute<IPointerUpHandler>(_press, p, (h, e) => h.OnPointerUp(e));
            var go = StandIn.UIRaycaster.Raycast(pos).FirstOrDefault();
            var clickHandler = go == null ? null : ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (_press != null && _press == clickHandler && _eligibleForClick)
                ExecuteEvents.Execute<IPointerClickHandler>(_press, p, (h, e) => h.OnPointerClick(e));
            if (_drag != null && _dragging)
                ExecuteEvents.Execute<IEndDragHandler>(_drag, p, (h, e) => h.OnEndDrag(e));
            if (_enter != null)
                ExecuteEvents.Execute<IPointerExitHandler>(_enter, p, (h, e) => h.OnPointerExit(e));
            _enter = _press = _drag = null;
            _dragging = false;
        }
    }

    /// <summary>Sends an event to the handlers on an object (or on the first one above it that has one).</summary>
    public static class ExecuteEvents
    {
        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy) return new List<T>();
            return go.components.OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
        }

        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        /// <summary>Calls every enabled handler of the kind on the object; an exception in one is logged.</summary>
        public static bool Execute<T>(GameObject target, PointerEventData eventData, Action<T, PointerEventData> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData eventData, Action<T, PointerEventData> functor) where T : IEventSystemHandler
        {
            var target = GetEventHandler<T>(root);
            if (target != null) Execute(target, eventData, functor);
            return target;
        }
    }
}
