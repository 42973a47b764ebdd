using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// A window that turns a spinner round and round and covers the windows below it until it is
    /// closed.
    /// </summary>
    public class WaitTimer : MonoBehaviour, IWindow
    {
        [SerializeField] private RectTransform _spinner;
        [SerializeField] private float _degreesPerSecond = 360f;

        private void Update()
        {
            _spinner.Rotate(new Vector3(0f, 0f, -_degreesPerSecond * Time.deltaTime));
        }
    }
}
