// Stand-in for Unity's engine (not Unity's code): the base of layout groups. Marked dirty, a group works
// out at once the size its children need (its CalculateLayoutInput methods) and places them (its
// SetLayout methods); nothing lays out on its own each frame.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        private Vector2 _min, _preferred, _flexible;

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; SetDirty(); } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            if (axis == 0) { _min.x = totalMin; _preferred.x = totalPreferred; _flexible.x = totalFlexible; }
            else { _min.y = totalMin; _preferred.y = totalPreferred; _flexible.y = totalFlexible; }
        }

        protected void SetDirty()
        {
            CalculateLayoutInputHorizontal();
            CalculateLayoutInputVertical();
            SetLayoutHorizontal();
            SetLayoutVertical();
        }

        protected override void OnEnable() { SetDirty(); }
    }
}

namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left, m_Right, m_Top, m_Bottom;
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }
    }
}
