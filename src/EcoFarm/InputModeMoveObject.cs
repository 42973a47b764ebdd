/*
 * Moves the held object across the isometric grid when a drag starts on it, and hands any other
 * drag to InputModeUse so the camera pans instead. OnBeginDrag chooses the mode once and stores it
 * in _dragMode. OnDrag and OnEndDrag route by that stored mode, and OnEndDrag resets it to None.
 * During an object drag, Update scrolls the camera near the screen edges and places the object
 * under the cursor again. Every placement goes through UpdateObjectInHandPosition, which turns a
 * screen point into a floored iso cell and passes it to GameController.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.@field;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EcoFarm
{
	/// <summary>
	/// Режим перемещения объекта, который находится в руке.
	/// Перетаскивание объекта двигает его по полю, перетаскивание вне объекта двигает камеру.
	/// </summary>
	public class InputModeMoveObject : IInputMode, IDragHandler, IBeginDragHandler, IEndDragHandler, IUnityUpdateHandler, IPointerClickHandler, IPointerDownHandler
	{
		/// <summary>
		/// Records what the current drag controls. It is None between drags, so OnDrag and
		/// OnEndDrag do nothing for a drag that OnBeginDrag never saw.
		/// </summary>
		private enum DragModeEnum
		{
			None = 0,
			Object = 1,
			Field = 2
		}

		private static InputModeMoveObject _instance;
		private DragModeEnum _dragMode;
		/// <summary>
		/// Reused buffer for non-allocating raycasts. Physics2D fills at most its ten slots, so
		/// further hits are not examined.
		/// </summary>
		private RaycastHit2D[] _hits;
		/// <summary>
		/// Iso-cell offset from the cursor cell to the object's center cell, taken when the drag
		/// starts. It keeps the grab point under the cursor instead of snapping the center to it.
		/// It is zero outside object drags.
		/// </summary>
		private Vector3 _moveOffset;

		private InputModeMoveObject()
		{
			_dragMode = DragModeEnum.None;
			_hits = new RaycastHit2D[10];
		}

		/// <summary>
		/// Created on first access and then reused, so _dragMode and _moveOffset persist while
		/// other modes are active.
		/// </summary>
		public static InputModeMoveObject Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new InputModeMoveObject();
				}
				return _instance;
			}
		}

		public void Started()
		{
		}

		public void Finished()
		{
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (IsObjectInHandUnderCursor(eventData))
			{
				_dragMode = DragModeEnum.Object;
				var cursorWorld = Camera.main.ScreenToWorldPoint(eventData.position);
				var cursorIso = IsoMath.ToIso(cursorWorld);
				// Flooring snaps the cursor to the cell that contains it, the same way
				// UpdateObjectInHandPosition does.
				cursorIso.x = Mathf.Floor(cursorIso.x);
				cursorIso.y = Mathf.Floor(cursorIso.y);
				var objectInHand = GameController.instance.objectInHand;
				// Center cell example: isoX 10 and isoSizeX 3 give 10 + floor(3/2) = 11.
				var objectCenter = new Vector3(objectInHand.isoX + Mathf.Floor(objectInHand.isoSizeX / 2), objectInHand.isoY + Mathf.Floor(objectInHand.isoSizeY / 2));
				// смещение курсора относительно центра объекта
				_moveOffset = new Vector3(objectCenter.x - cursorIso.x, objectCenter.y - cursorIso.y);
			}
			else
			{
				_dragMode = DragModeEnum.Field;
				// A drag that misses the held object pans the camera, so begin, drag and end must
				// all go to InputModeUse to keep its camera drag consistent.
				InputModeUse.Instance.OnBeginDrag(eventData);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (_dragMode == DragModeEnum.Field)
			{
				InputModeUse.Instance.OnEndDrag(eventData);
			}
			else if (_dragMode == DragModeEnum.Object)
			{
				// Clearing the offset means later click placements put the object's center on the
				// cursor cell.
				_moveOffset = Vector3.zero;
			}
			_dragMode = DragModeEnum.None;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (_dragMode == DragModeEnum.Object)
			{
				UpdateObjectInHandPosition(eventData.position);
			}
			else if (_dragMode == DragModeEnum.Field)
			{
				InputModeUse.Instance.OnDrag(eventData);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// CancelClick is cleared in OnPointerDown, so the object is moved only if nothing else
			// set the flag since that press.
			if (!GameController.instance.CancelClick)
			{
				UpdateObjectInHandPosition(eventData.position);
			}
		}

		/// <summary>
		/// Scrolls the camera while the object is dragged near the screen edges
		/// </summary>
		public void Update()
		{
			// Edge scrolling uses 10% margins on each side. With a screen width of 1000 and mouse
			// x of 50, relativeX is 0.05, so the camera moves left by 200 × deltaTime. The checks
			// are independent, so a corner scrolls on both axes.
			if (_dragMode != DragModeEnum.Object)
				return;
			if (Input.touchCount <= 0 && !Input.GetMouseButton(0))
				return;
			if (!Game.Facade.UserInterface.EventManager.DragStarted)
				return;

			var relativeX = Input.mousePosition.x / Screen.width;
			var relativeY = Input.mousePosition.y / Screen.height;
			if (relativeX < 0.1f)
			{
				Game.Facade.CameraController.Translate(Vector3.left * 200f * Time.deltaTime);
			}
			if (relativeX > 0.9f)
			{
				Game.Facade.CameraController.Translate(Vector3.right * 200f * Time.deltaTime);
			}
			if (relativeY < 0.1f)
			{
				Game.Facade.CameraController.Translate(Vector3.down * 200f * Time.deltaTime);
			}
			if (relativeY > 0.9f)
			{
				Game.Facade.CameraController.Translate(Vector3.up * 200f * Time.deltaTime);
			}
			// The camera may have moved, so the same screen point now maps to a different cell and
			// the object is placed again.
			UpdateObjectInHandPosition(Input.mousePosition);
		}

		private void UpdateObjectInHandPosition(Vector3 cursorPosition)
		{
			var objectInHand = GameController.instance.objectInHand;
			if (objectInHand == null)
				return;

			var cursorWorld = Camera.main.ScreenToWorldPoint(cursorPosition);
			var isoPosition = IsoMath.ToIso(cursorWorld);
			isoPosition.x = Mathf.Floor(isoPosition.x);
			isoPosition.y = Mathf.Floor(isoPosition.y);
			// Half size and offset are applied only when the object is larger than its snap step
			// on both axes. Example: a 4×4 object at (10,10) grabbed at cell (11,12) has center
			// (12,12) and offset (1,0). A cursor at (20,20) then gives 20 − 2 + 1 = 19 and 20 − 2
			// + 0 = 18, putting the center at (21,20), one cell right of the cursor as at the
			// grab.
			if (objectInHand.isoSizeX > objectInHand.libraryItem.fieldData.snapX && objectInHand.isoSizeY > objectInHand.libraryItem.fieldData.snapY)
			{
				var halfSize = new Vector3(Mathf.Floor(objectInHand.isoSizeX / 2), Mathf.Floor(objectInHand.isoSizeY / 2));
				isoPosition -= halfSize;
				isoPosition += _moveOffset;
			}
			GameController.instance.UpdatePositionObjectInHand(isoPosition);
		}

		/// <summary>
		/// Returns true when any raycast hit resolves to the held object, through InputEventBridge
		/// or, when the hit has no bridge, through VisualFieldObject.
		/// </summary>
		private bool IsObjectInHandUnderCursor(PointerEventData eventData)
		{
			var ray = Camera.main.ScreenPointToRay(eventData.position);
			var numOfHits = Physics2D.GetRayIntersectionNonAlloc(ray, _hits);
			for (var i = 0; i < numOfHits; i++)
			{
				var eachHit = _hits[i];
				var ieb = eachHit.transform.gameObject.GetComponent<InputEventBridge>();
				if (ieb != null)
				{
					var gfo = ieb.GetGameFieldObject();
					if (gfo == null) continue;
					if (gfo == GameController.instance.objectInHand)
						return true;
				}
				else
				{
					var vfo = eachHit.transform.gameObject.GetComponent<VisualFieldObject>();
					if (vfo == null || vfo.gameFieldObject == null) continue;
					if (vfo.gameFieldObject == GameController.instance.objectInHand)
						return true;
				}
			}
			return false;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// Each new press clears the cancel flag that OnPointerClick checks.
			GameController.instance.CancelClick = false;
		}
	}
}
