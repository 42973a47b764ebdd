using System.Collections;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The tutorial arrow of the Unity interface: one instance (UserInterface.TutorialArrow) points
    /// at a button, a list element, a field object or a field area for one mission requirement.
    /// While it is shown and obligatory, TargetChecker lets only the action on its target through.
    /// Suspended hides it without forgetting the step, UpdateSuspended brings it back once the
    /// window it was shown in is on top again.
    /// </summary>
    public class TutorialArrow : MonoBehaviour
    {
        public enum TargetTypeEnum
        {
            Any,
            CloseButton,
            ObjectOnField,
            PlaceForObjectOnField,
            BUY_EXTENSION,
            INVENTORY_ITEM,
            COLLECTION_ITEM,
            MISSION_ICON,
            ShopTab,
            ShopItem,
            ShopBuyButton,
            ShopUseButton,
            ShopBankButton,
            TripItem,
            Vehicle,
            VehicleWindowRepair,
            VehicleWindowRepairLoad,
            SpeedupForMoneyButton,
            SpeedupForOilButton,
            BLDNG_PROD_WIN_SLOT_BTN,
            BuildingFinishButton,
            BuildingRefillButton,
            BuildingUpgradeButton,
            BuildButton,
            BuildConfimButton,
            BuildDestroyButton,
            BuildExitButton,
            ActionConfirmButton,
            ReturnHomeButton
        }

        public enum RotationEnum
        {
            Left,
            Right,
            Top
        }

        public enum ModeEnum
        {
            Field,
            FieldObject,
            Gui,
            Suspended
        }

        /// <summary>
        /// A point placed inside a scroll list's content, so the arrow moves with the list.
        /// </summary>
        public class ScrollRectSupport : MonoBehaviour
        {
        }

        /// <summary>
        /// The arrow image; it is turned by the rotation and hidden while the arrow is suspended.
        /// </summary>
        [SerializeField] private RectTransform _arrow;

        private bool _suspended;
        private IWindow _ownerWindow;
        private Transform _guiTarget;
        private RotationEnum _rotation;
        private Vector3 _fieldPosition;
        private ScrollRectSupport _scrollRectSupport;
        private Coroutine _delayCoroutine;

        public MissionRequirement Requirement { get; private set; }
        public bool Obligatory { get; private set; }
        public TargetTypeEnum TargetType { get; private set; }
        public ModeEnum Mode { get; private set; }
        /// <summary>
        /// What the arrow points at (a list arrow: its point in the list); ContextObject is the
        /// element the step is about (a list arrow's or a suspended arrow's element).
        /// </summary>
        public object TargetObject { get; private set; }
        public object ContextObject { get; private set; }

        /// <summary>
        /// True while a tutorial step owns the arrow, suspended or not.
        /// </summary>
        public bool Visible
        {
            get { return gameObject.activeSelf; }
        }

        public bool Suspended
        {
            get { return _suspended; }
            set
            {
                _suspended = value;
                UpdateArrowVisibility();
            }
        }

        public void ShowOnGui(MissionRequirement requirement, GameObject target, TargetTypeEnum targetType, bool obligatory, RotationEnum rotation, object targetObject = null, float delay = 0f)
        {
            Show(requirement, targetType, obligatory, ModeEnum.Gui, targetObject ?? target, null);
            _guiTarget = target != null ? target.transform : null;
            _rotation = rotation;
            if (delay > 0f)
            {
                _delayCoroutine = StartCoroutine(ShowAfterDelay(delay));
            }
        }

        public void ShowOnScrollRect(MissionRequirement requirement, ScrollRect scrollRect, Vector3 localPosition, TargetTypeEnum targetType, bool obligatory, RotationEnum rotation, object targetObject)
        {
            Show(requirement, targetType, obligatory, ModeEnum.Gui, null, targetObject);
            _scrollRectSupport = new GameObject("TutorialArrowPoint").AddComponent<ScrollRectSupport>();
            _scrollRectSupport.transform.SetParent(scrollRect.content, false);
            _scrollRectSupport.transform.localPosition = localPosition;
            TargetObject = _scrollRectSupport;
            _guiTarget = _scrollRectSupport.transform;
            _rotation = rotation;
        }

        /// <summary>
        /// Keeps the step for a window that is not on top yet; the window points the arrow itself
        /// when it is shown (Mode Suspended, ContextObject is the element to point at).
        /// </summary>
        public void ShowSuspended(MissionRequirement requirement, IWindow owner, TargetTypeEnum targetType, object contextObject)
        {
            Show(requirement, targetType, requirement != null && requirement.mission.tutorial, ModeEnum.Suspended, owner, contextObject);
            _ownerWindow = owner;
            Suspended = true;
        }

        /// <summary>
        /// Points at an area of the field given in iso cells (x, y and its size).
        /// </summary>
        public void ShowOnField(MissionRequirement requirement, int x, int y, int sizeX, int sizeY)
        {
            _fieldPosition = new Vector3(x + sizeX / 2f, y + sizeY / 2f).ToWorld();
            Show(requirement, TargetTypeEnum.PlaceForObjectOnField, requirement != null && requirement.mission.tutorial, ModeEnum.Field,
                new flash.geom.Point(_fieldPosition.x, _fieldPosition.y), null);
            _rotation = RotationEnum.Top;
        }

        public void ShowOnFieldObject(MissionRequirement requirement, GameFieldObject gameFieldObject, bool obligatory)
        {
            Show(requirement, TargetTypeEnum.ObjectOnField, obligatory, ModeEnum.FieldObject, gameFieldObject, null);
            _rotation = RotationEnum.Top;
        }

        public void ShowOnVehicle(MissionRequirement requirement, VehicleVO vehicle, bool obligatory, float delay)
        {
            Show(requirement, TargetTypeEnum.Vehicle, obligatory, ModeEnum.FieldObject, vehicle, null);
            _rotation = RotationEnum.Top;
            if (delay > 0f)
            {
                _delayCoroutine = StartCoroutine(ShowAfterDelay(delay));
            }
        }

        public void Kill()
        {
            Clear();
            Requirement = null;
            TargetObject = null;
            ContextObject = null;
            TargetType = TargetTypeEnum.Any;
            Obligatory = false;
            _suspended = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows a suspended arrow again when the window it was shown over (none for the HUD and
        /// the field) is back on top and active.
        /// </summary>
        public void UpdateSuspended()
        {
            if (!Visible || !_suspended || Mode == ModeEnum.Suspended)
            {
                return;
            }
            var windowsManager = Core.Singleton<WindowsManager>.Instance;
            bool ownerOnTop = _ownerWindow == null
                ? !windowsManager.IsAnyWindowOpened()
                : windowsManager.IsWindowOnTopAndActive(_ownerWindow);
            if (ownerOnTop)
            {
                Suspended = false;
            }
        }

        public bool IsTargetCorrect(TargetTypeEnum targetType)
        {
            return !Visible || targetType == TargetTypeEnum.Any || TargetType == targetType;
        }

        public bool IsTargetCorrect(params TargetTypeEnum[] targetTypes)
        {
            if (!Visible)
            {
                return true;
            }
            foreach (var targetType in targetTypes)
            {
                if (IsTargetCorrect(targetType))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsTargetCorrect(GameFieldObject gameFieldObject)
        {
            return IsTargetObject(gameFieldObject, TargetTypeEnum.Any);
        }

        public bool IsTargetCorrect(VehicleVO vehicle, TargetTypeEnum targetType)
        {
            return IsTargetObject(vehicle, targetType);
        }

        public bool IsTargetCorrect(RecipeVO recipe)
        {
            return IsTargetObject(recipe, TargetTypeEnum.Any);
        }

        public bool IsTargetCorrect(TripVO trip, TargetTypeEnum targetType)
        {
            return IsTargetObject(trip, targetType);
        }

        public bool IsTargetCorrect(LibraryItem libraryItem, TargetTypeEnum targetType)
        {
            return IsTargetObject(libraryItem, targetType);
        }

        /// <summary>
        /// The world point at the side of the rect the arrow stands on: the middle of its left or
        /// right edge, or the middle of its top edge.
        /// </summary>
        public static Vector3 GetPosition(RectTransform rectTransform, RotationEnum rotation)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            switch (rotation)
            {
                case RotationEnum.Left:
                    return (corners[0] + corners[1]) / 2f;
                case RotationEnum.Right:
                    return (corners[2] + corners[3]) / 2f;
                default:
                    return (corners[1] + corners[2]) / 2f;
            }
        }

        private bool IsTargetObject(object target, TargetTypeEnum targetType)
        {
            if (!Visible)
            {
                return true;
            }
            return (ReferenceEquals(TargetObject, target) || ReferenceEquals(ContextObject, target)) && IsTargetCorrect(targetType);
        }

        private void Show(MissionRequirement requirement, TargetTypeEnum targetType, bool obligatory, ModeEnum mode, object targetObject, object contextObject)
        {
            Clear();
            Requirement = requirement;
            TargetType = targetType;
            Obligatory = obligatory;
            Mode = mode;
            TargetObject = targetObject;
            ContextObject = contextObject;
            _suspended = false;
            _ownerWindow = Core.Singleton<WindowsManager>.Instance.WindowOnTop;
            gameObject.SetActive(true);
            UpdateArrowVisibility();
            UpdatePosition();
        }

        private void Clear()
        {
            if (_delayCoroutine != null)
            {
                StopCoroutine(_delayCoroutine);
                _delayCoroutine = null;
            }
            if (_scrollRectSupport != null)
            {
                Destroy(_scrollRectSupport.gameObject);
                _scrollRectSupport = null;
            }
            _guiTarget = null;
        }

        private IEnumerator ShowAfterDelay(float delay)
        {
            _arrow.gameObject.SetActive(false);
            yield return new WaitForSeconds(delay);
            _delayCoroutine = null;
            UpdateArrowVisibility();
        }

        private void UpdateArrowVisibility()
        {
            _arrow.gameObject.SetActive(!_suspended && _delayCoroutine == null);
        }

        private void LateUpdate()
        {
            if (TargetObject != null || _guiTarget != null)
            {
                UpdatePosition();
            }
        }

        /// <summary>
        /// Follows the target: a GUI element, the point in a scroll list, or a field position
        /// projected to the screen.
        /// </summary>
        private void UpdatePosition()
        {
            if (Mode == ModeEnum.Gui && _guiTarget != null)
            {
                var rect = _guiTarget as RectTransform;
                transform.position = rect != null && _scrollRectSupport == null ? GetPosition(rect, _rotation) : _guiTarget.position;
            }
            else if (Mode == ModeEnum.Field)
            {
                transform.position = Camera.main.WorldToScreenPoint(_fieldPosition);
            }
            else if (Mode == ModeEnum.FieldObject)
            {
                var gameFieldObject = TargetObject as GameFieldObject;
                var vehicle = TargetObject as VehicleVO;
                if (gameFieldObject != null)
                {
                    transform.position = Camera.main.WorldToScreenPoint(gameFieldObject.ObjectTopCenterWorld());
                }
                else if (vehicle != null && vehicle.vehicleSprite != null)
                {
                    transform.position = Camera.main.WorldToScreenPoint(vehicle.vehicleSprite.target.transform.position);
                }
            }
            _arrow.localRotation = Quaternion.Euler(0, 0, _rotation == RotationEnum.Left ? -90f : _rotation == RotationEnum.Right ? 90f : 0f);
        }
    }
}
