using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// A counter badge on a button: shown with its value, hidden when there is nothing to count
    /// (an empty value or "0").
    /// </summary>
    public class Badge : MonoBehaviour
    {
        [SerializeField] private Text _text;

        public string Value
        {
            set
            {
                _text.text = value;
                gameObject.SetActive(!string.IsNullOrEmpty(value) && value != "0");
            }
        }
    }
}
