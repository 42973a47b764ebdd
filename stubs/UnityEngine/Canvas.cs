// Stand-in for Unity's engine (not Unity's code): the canvas the UI stands on. A root canvas (none above
// it) covers the screen: it is placed at the screen's centre and scaled by its scale factor, so that the
// world position of its UI is the screen position (what StandIn.UIRaycaster relies on).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private float m_ScaleFactor = 1f;

        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value <= 0 ? 1f : value; PlaceOnScreen(); } }

        /// <summary>Nothing is drawn, so there is nothing to bring up to date.</summary>
        public static void ForceUpdateCanvases() { }

        internal bool isRootCanvas { get { return transform.parent == null || Of(transform.parent) == null; } }

        /// <summary>The nearest enabled canvas at or above a transform.</summary>
        internal static Canvas Of(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null && c.enabled) return c;
            }
            return null;
        }

        internal Vector2 ScreenSize { get { return new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor); } }

        internal void PlaceOnScreen()
        {
            if (!isRootCanvas) return;
            var t = transform;
            t.rotation = Quaternion.identity;
            var parentScale = t.parent == null ? Vector3.one : t.parent.lossyScale;
            t.localScale = new Vector3(Div(m_ScaleFactor, parentScale.x), Div(m_ScaleFactor, parentScale.y), Div(m_ScaleFactor, parentScale.z));
            t.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        }
        private static float Div(float a, float b) { return b == 0 ? a : a / b; }
    }
}
