/*
 * Moves a camera over an isometric map by drag inertia, object following, a steady observer drift
 * and smooth scrolls toward a target, all applied in Update through LookAt. LookAt keeps the
 * camera's starting z, softly pulls the position back toward bounds collected by UpdateBounds, and
 * raises CameraMove with the actual shift. Smooth scrolling uses SmoothDamp or Lerp according to
 * _mode and ends itself once close enough; StopMovement and OnBeginDrag cancel scrolling and
 * following. Drag input arrives through OnDrag and OnEndDrag, and the released speed keeps sliding
 * the camera while it decays.
 */
using System;
using UnityEngine;

namespace EcoFarm
{
    public class CameraController : MonoBehaviour
    {
        public enum ModeEnum
        {
            SmoothDamp,
            Lerp
        }

        public event Action<Vector3> CameraMove;

        [SerializeField] private Camera _camera;
        [SerializeField] private ModeEnum _mode;

        [SerializeField] private float _smoothScrollTime = 0.4f;
        [SerializeField] private float _smoothMaxSpeed = 10000f;
        [SerializeField] private float _velocityTolerance = 1f;
        [SerializeField] private float _distanceTolerance = 1f;
        [SerializeField] private float _minimumScrollSpeed = 0.5f;
        /// <summary>
        /// Multiplier applied to the slide speed per 1/60 second after a drag ends; see Update.
        /// </summary>
        [SerializeField] private float _slideFrictionForce = 0.9f;

        private float _cameraZ;
        private bool _smoothScrollActive;
        private bool _drag;
        private bool _followMoveActive;

        public Vector3 CameraObserverVector;
        public Vector3 CameraObserverDirection;



        private Vector3 _smoothScrollSource;
        private Vector3 _smoothScrollTarget;
        private Vector3 _velocity;

        private Vector3 _dragVectorNormalized;
        private float _dragVectorMagnitude;

        private GameObject _followObject;

        private float _followObjectViscosity = 0.4f;
        private const int MaxBoundsOffset = 30;

        /// <summary>
        /// Despite the names, topRight holds the smallest and bottomLeft the largest iso
        /// coordinates fed to UpdateBounds, both scaled by 8. Both start at 0, so the range always
        /// contains 0.
        /// </summary>
        private Vector2Int topRightBoundsPoint = new Vector2Int();
        private Vector2Int bottomLeftBoundsPoint = new Vector2Int();

        private void Reset()
        {
            // Unity editor callback on adding or resetting the component; it defaults to a Camera
            // on the same object.
            _camera = gameObject.GetComponent<Camera>();
        }

        private void Awake()
        {
            if (_camera == null)
            {
                _camera = Camera.main;
            }
            // Later positions reuse this depth, so moves through LookAt never change z.
            _cameraZ = _camera.transform.position.z;
            _velocity = Vector3.zero;

            _smoothScrollActive = true;
        }

        public void Translate(Vector3 vector)
        {
            // Moves without the bounds pull and reports the requested vector, unlike LookAt.
            _camera.transform.Translate(vector, Space.World);

            if (CameraMove != null)
            {
                CameraMove(vector);
            }
        }
        /// <summary>
        /// Works in iso space. A coordinate more than 30 units beyond the collected range on either
        /// side gets a correction back to the range widened by MaxBoundsOffset. That correction,
        /// plus the iso vector from the new position back to the old one, is applied at 5% per
        /// call, so the camera eases back over several frames. Example: with min x = -16 and iso x
        /// = -60, -60 + 30 &lt; -16 gives correction.x = -16 - 30 + 60 = 14.
        /// </summary>
        Vector3 clampPositionByBounds(Vector3 newPosition, Vector3 oldPosition)
        {
            var positionISO = IsoMath.ToIso(new Vector3(newPosition.x, newPosition.y));

            Vector3 correction = new Vector3();
            var cameraDeltaISO = IsoMath.ToIso(oldPosition - newPosition);

            if (positionISO.x + 30 < topRightBoundsPoint.x)
            {
                correction.x = topRightBoundsPoint.x - MaxBoundsOffset - positionISO.x;
            }
            else if (positionISO.x > bottomLeftBoundsPoint.x + MaxBoundsOffset)
            {
                correction.x = bottomLeftBoundsPoint.x + MaxBoundsOffset - positionISO.x;
            }

            if (positionISO.y + 30 < topRightBoundsPoint.y)
            {
                correction.y = topRightBoundsPoint.y - MaxBoundsOffset - positionISO.y;
            }
            else if (positionISO.y > bottomLeftBoundsPoint.y + MaxBoundsOffset)
            {
                correction.y = bottomLeftBoundsPoint.y + MaxBoundsOffset - positionISO.y;
            }

            // Corrections with a squared size of 0.1 or less are ignored, so positions inside the
            // margin pass through unchanged.
            if (correction.sqrMagnitude > 0.1f)
            {
                correction += cameraDeltaISO;
                newPosition += IsoMath.ToWorld(correction * 0.05f);
            }
            return newPosition;

        }

        public GameObject FollowObject
        {
            get { return _followObject;  }
            set
            {
                // Assigning null turns following off; any object turns it on.
                _followMoveActive = (value != null);
                _followObject = value; }
        }

        public float FollowObjectViscosity
        {
            set { _followObjectViscosity = value; }
        }

        public void LookAt(Vector3 point)
        {
            var oldPos = _camera.transform.position;
            _camera.transform.position = clampPositionByBounds(new Vector3(point.x, point.y, _cameraZ),oldPos);
            if (CameraMove != null)
            {
                // Reports the shift after clamping, which may differ from point minus the old
                // position.
                CameraMove(_camera.transform.position - oldPos);
            }
        }

        public void SmoothLookAt(Vector3 point)
        {
            _smoothScrollActive = true;
            _smoothScrollSource = _camera.transform.position;
            // The target keeps the camera depth, so the distance checks in the update modes work
            // in the plane.
            point.z = _cameraZ;
            _smoothScrollTarget = point;
        }

        public void StopMovement()
        {
            _followObject = null;
            _smoothScrollActive = false;
            _smoothScrollSource = _camera.transform.position;
            _smoothScrollTarget = _camera.transform.position;
            _velocity = Vector3.zero;
        }

        private void Update()
        {
            // After release, the slide speed decays by _slideFrictionForce per 1/60 second
            // regardless of frame rate. For example, 600 units/s at 0.9 falls below 0.5 after
            // about 68 frames at 60 fps.
            if(!_drag && (_dragVectorMagnitude > _minimumScrollSpeed))
            {

                LookAt(_camera.transform.position + _dragVectorNormalized * _dragVectorMagnitude * Time.deltaTime);
                _dragVectorMagnitude *= Mathf.Pow(_slideFrictionForce, Time.deltaTime * 60);
            }
            if(_followMoveActive && _followObject != null)
            {
                // Moves a fraction viscosity * deltaTime of the remaining way each frame, e.g. 0.4
                // * 0.016, about 0.64%.
                LookAt(Vector3.Lerp(_camera.transform.position, _followObject.transform.position, _followObjectViscosity * Time.deltaTime));
            }

            // The observer vector is nudged by its direction divided by 30 and renormalized, so
            // each frame the camera shifts one world unit along it. A zero vector stays zero and
            // causes no shift.
            CameraObserverVector += CameraObserverDirection / MaxBoundsOffset;
            CameraObserverVector.Normalize();
            LookAt(_camera.transform.position + CameraObserverVector);
            if (!_smoothScrollActive)
            {
                return;
            }

            switch (_mode)
            {
                case ModeEnum.SmoothDamp:
                    UpdateUsingSmoothDamp();
                    break;

                case ModeEnum.Lerp:
                    UpdateUsingLerp();
                    break;
                default:
                    break;
            }
            
        }

        private void UpdateUsingSmoothDamp()
        {
            _smoothScrollSource = _camera.transform.position;
            _smoothScrollSource = Vector3.SmoothDamp(_smoothScrollSource, _smoothScrollTarget, ref _velocity, _smoothScrollTime, _smoothMaxSpeed);

            // Scrolling ends when the damped speed drops below tolerance; the source snaps to the
            // target, so the LookAt below lands exactly on it.
            if (Math.Abs(_velocity.magnitude) < _velocityTolerance)
            {
                _smoothScrollActive = false;
                _smoothScrollSource = _smoothScrollTarget;
                _velocity = Vector3.zero;
            }
            // Only this mode notifies the home HUD each frame.
            Game.Facade.UserInterface.HomeHud.OnCameraTranslate();
            LookAt(_smoothScrollSource);
        }

        private void UpdateUsingLerp()
        {
            _smoothScrollSource = _camera.transform.position;
            // Here _smoothScrollTime acts as a rate, not a duration: 0.4 * 0.016 moves about 0.64%
            // of the remaining distance per frame.
            _smoothScrollSource = Vector3.Lerp(_smoothScrollSource, _smoothScrollTarget, _smoothScrollTime * Time.deltaTime);

            if (Math.Abs(Vector3.Distance(_smoothScrollSource, _smoothScrollTarget)) < _distanceTolerance)
            {
                _smoothScrollActive = false;
                _smoothScrollSource = _smoothScrollTarget;
            }

            LookAt(_smoothScrollSource);
        }

        public void OnBeginDrag()
        {
            StopMovement();
        }

        public void OnDrag(Vector3 delta)
        {
            _drag = true;
            // Speed in units per second, taken from this frame's delta; inertia is skipped while
            // _drag is set.
            _dragVectorMagnitude = delta.magnitude / Time.deltaTime;
            _dragVectorNormalized = delta.normalized;
        }

        public void OnEndDrag(Vector3 delta)
        {
            // The last delta sets the release speed and direction that Update keeps sliding with.
            _dragVectorMagnitude = delta.magnitude / Time.deltaTime;
            _dragVectorNormalized = delta.normalized;
            _drag = false;
        }

        public Vector3 currentPosition { 
            get
            {
                return _camera.transform.position;
            }
        }
        /// <summary>
        /// Grid cells are scaled by 8 into iso units and widen the range. For example, (3, -2)
        /// becomes (24, -16), which raises the max x to 24 and lowers the min y to -16 when they
        /// lie beyond the current range.
        /// </summary>
        public void UpdateBounds(int pointX, int pointY)
        {
            pointX = pointX * 8; // plate size = 8  
            pointY = pointY * 8; // plate size = 8 

            if (topRightBoundsPoint.x > pointX)
            {
                topRightBoundsPoint.x = pointX;
            }
            if (topRightBoundsPoint.y > pointY)
            {
                topRightBoundsPoint.y = pointY;
            }

            if (bottomLeftBoundsPoint.x < pointX)
            {
                bottomLeftBoundsPoint.x = pointX;
            }
            if (bottomLeftBoundsPoint.y < pointY)
            {
                bottomLeftBoundsPoint.y = pointY;
            }
        }

        public void ClearBounds()
        {
            // Resets to a zero-size range at the origin; later UpdateBounds calls grow it from
            // there.
            topRightBoundsPoint.x = bottomLeftBoundsPoint.x = bottomLeftBoundsPoint.y = topRightBoundsPoint.y = 0;
        }

    }
}
