// Stand-in for Unity's engine (not Unity's code): a UI text keeps what it is told. Its preferred height is
// an estimate from its lines and a 14-point font (no font is measured).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private const float LineHeight = 14f;

        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public virtual float preferredHeight { get { return m_Text.Split('\n').Length * LineHeight; } }
    }
}
