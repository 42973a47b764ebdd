// Stand-in for Unity's engine (not Unity's code): the rectangle of a UI object. Scenes are not here,
// so every GameObject's transform is one (a plain world object only ignores the rectangle); a child
// that stands for a prefab's part (StandIn.Filler) covers its parent or stands at its centre (Filler.Place). The rectangle
// follows from the anchors, the pivot and sizeDelta inside the parent's rectangle; nothing else lays it out.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return _anchorMin; } set { var p = anchoredPosition; _anchorMin = value; anchoredPosition = p; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { var p = anchoredPosition; _anchorMax = value; anchoredPosition = p; } }
        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
        public Vector2 pivot { get { return _pivot; } set { var p = anchoredPosition; _pivot = value; anchoredPosition = p; } }

        /// <summary>The parent's rectangle in its own space; a root canvas covers the screen.</summary>
        private Rect ParentRect
        {
            get
            {
                return parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
            }
        }

        private Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                float ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
                float ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }

        public Vector2 anchoredPosition
        {
            get { var r = AnchorReference; var l = localPosition; return new Vector2(l.x - r.x, l.y - r.y); }
            set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                var canvas = GetComponent<Canvas>();
                if (canvas != null && canvas.isRootCanvas)
                {
                    var screen = canvas.ScreenSize;
                    return new Rect(-_pivot.x * screen.x, -_pivot.y * screen.y, screen.x, screen.y);
                }
                var pr = ParentRect;
                float w = pr.width * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
                float h = pr.height * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                var max = offsetMax;
                _sizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale(_sizeDelta, _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                var min = offsetMin;
                _sizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale(_sizeDelta, _pivot);
            }
        }

        /// <summary>The corners in world space: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }

        internal void Stretch()
        {
            _anchorMin = Vector2.zero; _anchorMax = Vector2.one; _sizeDelta = Vector2.zero;
            localPosition = Vector3.zero;
        }

        /// <summary>A rectangle of the given size at the parent's centre, as the engine makes a new UI object.</summary>
        internal void Centre(Vector2 size)
        {
            _anchorMin = _anchorMax = _pivot = new Vector2(0.5f, 0.5f); _sizeDelta = size;
            localPosition = Vector3.zero;
        }

        internal void CopyRectFrom(RectTransform other)
        {
            _anchorMin = other._anchorMin; _anchorMax = other._anchorMax; _pivot = other._pivot; _sizeDelta = other._sizeDelta;
        }
    }
}
