using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Vector2 = UnityEngine.Vector2;
using Vector2Int = UnityEngine.Vector2Int;

namespace EcoFarm
{
    public class InputEventManager : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        //————————————————————————————————————————————————————————————————————————————————————
        #region EXPOSED_TO_INSPECTOR
        //————————————————————————————————————————————————————————————————————————————————————
        #pragma warning disable 0649
        [SerializeField] private GetObjectsUnderCursor _getObjectsUnderCursor;
        #pragma warning restore 0649
        #endregion
        //————————————————————————————————————————————————————————————————————————————————————
        
        //————————————————————————————————————————————————————————————————————————————————————
        #region PRIVATE_FIELDS
        //————————————————————————————————————————————————————————————————————————————————————
        private IInputMode _inputMode;
        private bool _pointerEnabled;
        private bool _multiTouchUsed;
        private bool _dragStarted;
        private bool _valid;

        private Vector2Int _cellUnderCursorPrev;
        private Vector2Int _sectorUnderCursorPrev;
        
        private Action<Vector2Int> _cellUnderCursorChanged;
        private Action<Vector2Int> _sectorUnderCursorChanged;

        #endregion
        //————————————————————————————————————————————————————————————————————————————————————

        //————————————————————————————————————————————————————————————————————————————————————
        #region PUBLIC_FIELDS
        //————————————————————————————————————————————————————————————————————————————————————
        public Vector2 CursorPosition;
        public Vector2 WorldCursorPosition;
        public Vector2 IsoCursorPosition;

        public Vector2Int CellUnderCursor;
        public Vector2Int SectorUnderCursor;
        public bool StartZoom;
        #endregion
        //————————————————————————————————————————————————————————————————————

        //————————————————————————————————————————————————————————————————————
        #region PUBLIC_METHODS
        //————————————————————————————————————————————————————————————————————
        public event Action<Vector2Int> CellUnderCursorChanged
        {
            add
            {
                _cellUnderCursorChanged += value;
            }
            remove
            {
                _cellUnderCursorChanged -= value;
            }
        }

        public event Action<Vector2Int> SectorUnderCursorChanged
        {
            add
            {
                _sectorUnderCursorChanged += value;
            }
            remove
            {
                _sectorUnderCursorChanged -= value;
            }
        }
        #endregion
        //————————————————————————————————————————————————————————————————————
        //————————————————————————————————————————————————————————————————————------------------------
        #region UNITY_CALLBACKS_&_EVENT_HANDLERS
        //————————————————————————————————————————————————————————————————————
        private void Awake()
        {
            if (_getObjectsUnderCursor == null)
            {
                _getObjectsUnderCursor = FindObjectOfType<GetObjectsUnderCursor>();
            }
            if (_getObjectsUnderCursor == null)
            {
                _getObjectsUnderCursor = gameObject.AddComponent<GetObjectsUnderCursor>();
            }
        }
        #endregion
        //————————————————————————————————————————————————————————————————————
        //————————————————————————————————————————————————————————————————————
        #region NONPUBLIC_METHODS
        //————————————————————————————————————————————————————————————————————
        public bool PointerEnabled
        {
            get
            {
                return _pointerEnabled;
            }
            set
            {
                _pointerEnabled = value;
            }
        }

        public bool MultiTouchUsed
        {
            get
            {
                return _multiTouchUsed;
            }
        }

        public bool DragStarted
        {
            get
            {
                return _dragStarted;
            }
        }

        public List<flash.display.DisplayObject> ObjectsUnderCursor
        {
            get
            {
                return _getObjectsUnderCursor.ObjectsUnderCursor;
            }
        }
        

        private void Update()
        {
            if (_pointerEnabled)
            {
                UpdateZoom();

                if (_multiTouchUsed || _dragStarted)
                {
                    if (Input.touchCount == 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2))
                    {
                        _multiTouchUsed = false;
                        _dragStarted = false;
                    }
                }

                Core.IUnityUpdateHandler updateHandler = _inputMode as Core.IUnityUpdateHandler;
                if (updateHandler != null)
                {
                    updateHandler.Update();
                }
            }            
            
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                var windows = Game.Facade.WindowsManager;

                if (windows.IsAnyWindowOpened())
                {
                    var w = windows.WindowOnTop as WindowWithCloseButton;
                    if (w != null)
                        w.OnCloseClick();
                }
                else
                {
                    Game.Facade.UserInterface.OpenExitWindow();
                }
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Game.Facade.CameraController.CameraObserverDirection = new Vector2(-1, 0);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Game.Facade.CameraController.CameraObserverDirection = new Vector2(1, 0);
            }
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Game.Facade.CameraController.CameraObserverDirection = new Vector2(0, 1);
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Game.Facade.CameraController.CameraObserverDirection = new Vector2(0, -1);
            }
            if(Input.GetKeyDown(KeyCode.Space))
            {
                Game.Facade.CameraController.CameraObserverDirection = new Vector2(0, 0);
                Game.Facade.CameraController.CameraObserverVector = new Vector2(0, 0);
            }

            if (Input.GetKeyDown(KeyCode.Z))
            {
                float scale = 2 - Camera.main.orthographicSize / 360; 
                com.evvidor.bigfarm.BigFarmGlobals.TargetStarupScale = scale - 0.5f;
                StartZoom = true;
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                float scale = 2 - Camera.main.orthographicSize / 360; 
                com.evvidor.bigfarm.BigFarmGlobals.TargetStarupScale = scale + 0.5f;
                StartZoom = true;
            }
        }

        public void UpdateManual()
        {
            SetPointerPosition(Input.mousePosition);
            _getObjectsUnderCursor.Raycast(Input.mousePosition);
        }

        public void SetPointerPosition(Vector3 position)
        {
            CursorPosition = position;
            WorldCursorPosition = Camera.main.ScreenToWorldPoint(CursorPosition);
            IsoCursorPosition = IsoMath.ToIso(IsoMath.ToVector3(WorldCursorPosition));

            CellUnderCursor = IsoMath.Floor(IsoCursorPosition);
            SectorUnderCursor = IsoMath.Sector(CellUnderCursor);
        }

        private void DispatchEvents()
        {
            if (_cellUnderCursorPrev != CellUnderCursor || !_valid)
            {
                _cellUnderCursorPrev = CellUnderCursor;
                OnCellUnderCursorChanged();
            }
            if (_sectorUnderCursorPrev != SectorUnderCursor || !_valid)
            {
                _sectorUnderCursorPrev = SectorUnderCursor;
                OnSectorUnderCursorChanged();
            }

            _valid = true;
        }
        #endregion
        //————————————————————————————————————————————————————————————————————

        //————————————————————————————————————————————————————————————————————
        #region SCALE
        //————————————————————————————————————————————————————————————————————
        /// <summary>
        /// Зум камеры
        /// </summary>
        private void UpdateZoom()
        {
            #if UNITY_STANDALONE || UNITY_EDITOR || UNITY_WEBGL
            MobileZoom();
            #else
            MobileZoom();
            #endif
        }

        private void WindowsZoom()
        {
            if (StartZoom == true)
            {
                float scale = 2 - Camera.main.orthographicSize / 360;

                if (Mathf.Abs(scale - com.evvidor.bigfarm.BigFarmGlobals.TargetStarupScale) > 0.01f)
                {
                    AddScale((com.evvidor.bigfarm.BigFarmGlobals.TargetStarupScale - scale) / 40);
                    return;
                }
                else
                {
                    StartZoom = false;
                }
            }

            float delta = Input.GetAxis("Mouse ScrollWheel");
            AddScale(delta);
        }

        private void MobileZoom()
        {
            // Если стоит флаг, что нужно зумиться к значению 
            if (StartZoom == true)
            {
                float scale = 2 - Camera.main.orthographicSize / 360;
                float target = Mathf.Clamp(com.evvidor.bigfarm.BigFarmGlobals.TargetStarupScale, 0.5f, 1.5f);

                if (Mathf.Abs(scale - target) > 0.01f)
                {
                    AddScale((target - scale) / 40);
                    return;
                }
                else
                {
                    StartZoom = false;
                }
            }

            float delta = Input.GetAxis("Mouse ScrollWheel");
            AddScale(delta);

            // На случай мультитача
            if (Input.touchCount != 2)
            {
                return;
            }
            
            var touch1 = Input.GetTouch(0);
            var touch2 = Input.GetTouch(1);

            var prevTouch1Pos = touch1.position - touch1.deltaPosition;
            var prevTouch2Pos = touch2.position - touch2.deltaPosition;

            var curWorld1Pos = Camera.main.ScreenToWorldPoint(touch1.position);
            var curWorld2Pos = Camera.main.ScreenToWorldPoint(touch2.position);
            float currentDist = (curWorld1Pos - curWorld2Pos).magnitude;

            var cur1WorldPos = Camera.main.ScreenToWorldPoint(prevTouch1Pos);
            var prev1WorldPos = Camera.main.ScreenToWorldPoint(prevTouch2Pos);

            float prevDist = (cur1WorldPos - prev1WorldPos).magnitude;

            var distDelta = currentDist / prevDist;

            MultScale(distDelta);
        }

        /// <summary>
        /// Умножить на переданное значение
        /// </summary>
        /// <param name="deltaScale"></param>
        private void MultScale(float deltaScale)
        {
            if (Math.Abs(deltaScale) < 0.0001f)
            {
                return;
            }

            float scale = 2 - Camera.main.orthographicSize / 360;
            float targetScale = scale*deltaScale;

            targetScale = Mathf.Max(0.5f, targetScale);
            targetScale = Mathf.Min(1.5f, targetScale);

            Camera.main.orthographicSize = 360 * (2 - targetScale);

            Game.Facade.UserInterface.HomeHud.OnCameraTranslate();
        }

        private void AddScale(float deltaScale)
        {
            if (Math.Abs(deltaScale) < 0.0001f)
            {
                return;
            }

            float scale = 2 - Camera.main.orthographicSize / 360;
            float targetScale = scale + deltaScale;

            targetScale = Mathf.Max(0.5f, targetScale);
            targetScale = Mathf.Min(1.5f, targetScale);

            Camera.main.orthographicSize = 360 * (2 - targetScale);

            Game.Facade.UserInterface.HomeHud.OnCameraTranslate();
        }
        #endregion
        //————————————————————————————————————————————————————————————————————
        //————————————————————————————————————————————————————————————————————
        #region IPointerClickHandler
        //————————————————————————————————————————————————————————————————————
        public IInputMode InputMode
        {
            get
            {
                return _inputMode;
            }
            set
            {
                if (_inputMode != null)
                {
                    _inputMode.Finished();
                }
                _inputMode = value;
                if (_inputMode != null)
                {
                    _inputMode.Started();
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragStarted = true;
            IBeginDragHandler beginDragHandler = _inputMode as IBeginDragHandler;
            if (beginDragHandler != null)
            {
                beginDragHandler.OnBeginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            IDragHandler dragHandler = _inputMode as IDragHandler;
            if (dragHandler != null)
            {
                dragHandler.OnDrag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            IEndDragHandler endDragHandler = _inputMode as IEndDragHandler;
            if (endDragHandler != null)
            {
                endDragHandler.OnEndDrag(eventData);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_multiTouchUsed || _dragStarted)
            {
                return;
            }

            SetPointerPosition(eventData.position);
            _getObjectsUnderCursor.Raycast(Input.mousePosition);

            DispatchEvents();

            IPointerClickHandler clickHandler = _inputMode as IPointerClickHandler;
            if (clickHandler != null)
            {
                clickHandler.OnPointerClick(eventData);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }

        private void OnSectorUnderCursorChanged()
        {
            if (_sectorUnderCursorChanged != null) _sectorUnderCursorChanged(SectorUnderCursor);
        }

        private void OnCellUnderCursorChanged()
        {
            if (_cellUnderCursorChanged != null) _cellUnderCursorChanged(CellUnderCursor);
        }

        public void GuiClicked()
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (Input.touchCount > 1)
            {
                _multiTouchUsed = true;
            }
            if (Input.touchCount == 1)
            {
                SetPointerPosition(eventData.position);
                _getObjectsUnderCursor.Raycast(Input.mousePosition);
            }
            IPointerDownHandler handler = _inputMode as IPointerDownHandler;
            if (handler != null)
            {
                handler.OnPointerDown(eventData);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            IPointerUpHandler handler = _inputMode as IPointerUpHandler;
            if (handler != null)
            {
                handler.OnPointerUp(eventData);
            }
        }
        #endregion
        //————————————————————————————————————————————————————————————————————
    }
}
