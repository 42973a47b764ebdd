// Stand-in for Unity's engine (not Unity's code): a toggle keeps isOn; a click flips it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] private bool m_IsOn;

        public bool isOn { get { return m_IsOn; } set { m_IsOn = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || !interactable) return;
            m_IsOn = !m_IsOn;
        }
    }
}
