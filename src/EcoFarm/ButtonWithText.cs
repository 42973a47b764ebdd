using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// A button with a caption; its onClick runs when it is pressed.
    /// </summary>
    public class ButtonWithText : Button
    {
        [SerializeField]
        private Text _text;

        public string Title
        {
            set { _text.text = value; }
        }

        public bool Interactable
        {
            get { return interactable; }
            set { interactable = value; }
        }
    }
}
