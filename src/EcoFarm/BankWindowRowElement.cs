/*
 * A value label in a bank row; setting Value writes the string into its Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class BankWindowRowElement : MonoBehaviour
    {
        [SerializeField]
        private Text _text = null;

        public string Value
        {
            set
            {
                _text.text = value;

            }
        }
    }
}
