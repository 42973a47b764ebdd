/*
 * Exposes a write-only Selected flag that shows or hides this pane's GameObject.
 */
using UnityEngine;

namespace EcoFarm
{
    public class WindowTabPane : MonoBehaviour
    {
        public bool Selected
        {
            set
            {
                gameObject.SetActive(value);
            }
        }
    }
}
