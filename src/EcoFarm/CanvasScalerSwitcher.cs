/*
 * Each frame compares the screen aspect with the scaler's reference aspect. When the screen is at
 * least as wide, UI scaling matches height; otherwise it matches width. For example, a 2.0 screen
 * against 1920x1080 (1.78) matches height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class CanvasScalerSwitcher : MonoBehaviour
    {
        [SerializeField] private CanvasScaler _canvasScaler;

        /// <summary>
        /// Last applied mode: 0 means height, 1 means width. Settings are written only when the
        /// needed mode differs, so nothing is written while the inspector value already matches.
        /// </summary>
        [SerializeField]
        int _lastMode;

        private void Awake()
        {
            if (_canvasScaler == null)
            {
                _canvasScaler = gameObject.GetComponent<CanvasScaler>();
            }
        }

        public void Update()
        {
            if (Camera.main.aspect >= _canvasScaler.referenceResolution.x/ _canvasScaler.referenceResolution.y)
            {
                if (_lastMode == 0)
                {
                    return;
                }
                _canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                _canvasScaler.matchWidthOrHeight = 1;
                _lastMode = 0;
            }
            else
            {
                if(_lastMode == 1)
                {
                    return;
                }
                _canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                _canvasScaler.matchWidthOrHeight = 0;
                _lastMode = 1;
            }
        }
    }
}
