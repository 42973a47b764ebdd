// Stand-in for Unity's engine (not Unity's code): UI images keep their sprite or texture and settings.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
    }

    public class RawImage : Graphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
    }

    /// <summary>
    /// This Outline derives straight from UIBehaviour and only keeps its settings, unlike Unity's
    /// Outline, which is a Shadow mesh effect that redraws its graphic.
    /// </summary>
    public class Outline : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
        public bool useGraphicAlpha { get { return m_UseGraphicAlpha; } set { m_UseGraphicAlpha = value; } }
    }
}
