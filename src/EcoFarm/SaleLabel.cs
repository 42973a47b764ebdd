using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The discount label on an offer.
    /// </summary>
    public class SaleLabel : MonoBehaviour
    {
        [SerializeField] private Text _text;

        public string Text
        {
            set { _text.text = value; }
        }
    }
}
