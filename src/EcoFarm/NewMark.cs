/*
 * A write-only Text property forwards its value to the serialized UI label.
 */
namespace EcoFarm
{
    using UnityEngine;

    public class NewMark : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Text _text;

        public string Text
        {
            set { _text.text = value; }
        }
    }
}
