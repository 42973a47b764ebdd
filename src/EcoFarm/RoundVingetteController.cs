using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// Darkens the screen around a round hole that stays on a target: a transform (an object on
    /// the field, or a UI element when worldTarget is false) or a world position. The hole's scale
    /// is the size given.
    /// </summary>
    public class RoundVingetteController : MonoBehaviour
    {
        [SerializeField] private RectTransform _hole;

        private Transform _target;
        private Vector3 _worldPosition;
        private bool _worldTarget;

        public void Show(Transform target, float size = 1f, bool worldTarget = true)
        {
            _target = target;
            _worldTarget = worldTarget;
            _hole.localScale = new Vector3(size, size, 1f);
            gameObject.SetActive(true);
            Follow();
        }

        public void Show(Vector3 worldPosition)
        {
            _target = null;
            _worldPosition = worldPosition;
            _worldTarget = true;
            _hole.localScale = Vector3.one;
            gameObject.SetActive(true);
            Follow();
        }

        public void Hide()
        {
            _target = null;
            gameObject.SetActive(false);
        }

        private void LateUpdate()
        {
            Follow();
        }

        /// <summary>
        /// A world point is placed through the camera; a UI target is followed as it is.
        /// </summary>
        private void Follow()
        {
            Vector3 position = _target != null ? _target.position : _worldPosition;
            if (_worldTarget && Camera.main != null)
                position = Camera.main.WorldToScreenPoint(position);
            _hole.position = new Vector3(position.x, position.y, _hole.position.z);
        }
    }
}
