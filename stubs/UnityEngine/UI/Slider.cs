// Stand-in for Unity's engine (not Unity's code): a slider keeps a value between its bounds; the fill
// rectangle (left to right) reaches as far as the value does.
using System;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; UpdateFill(); } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get { return m_Value; } set { Set(value); } }

        private void Set(float input)
        {
            m_Value = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            UpdateFill();
        }

        private void UpdateFill()
        {
            if (m_FillRect == null) return;
            float n = m_MaxValue == m_MinValue ? 0f : (m_Value - m_MinValue) / (m_MaxValue - m_MinValue);
            m_FillRect.anchorMin = Vector2.zero;
            m_FillRect.anchorMax = new Vector2(n, 1f);
        }
    }
}
