// Stand-in for Unity's engine (not Unity's code): the canvas scaler works out its canvas's scale factor
// from the fixed screen size: constant, or matching the reference resolution's width or height (in
// between by matchWidthOrHeight, on a log scale).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] private float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; Handle(); } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; Handle(); } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; Handle(); } }

        protected override void OnEnable() { Handle(); }

        private void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas) return;
            canvas.scaleFactor = m_UiScaleMode == ScaleMode.ScaleWithScreenSize ? ScreenScale() : 1f;
        }

        private float ScreenScale()
        {
            if (m_ReferenceResolution.x <= 0 || m_ReferenceResolution.y <= 0) return 1f;
            float lw = (float)System.Math.Log(Screen.width / m_ReferenceResolution.x, 2);
            float lh = (float)System.Math.Log(Screen.height / m_ReferenceResolution.y, 2);
            return Mathf.Pow(2f, lw + (lh - lw) * Mathf.Clamp01(m_MatchWidthOrHeight));
        }
    }
}
