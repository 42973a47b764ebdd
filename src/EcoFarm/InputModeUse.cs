/*
 * Pans the camera on drag, picks the field object under a click or press, and forwards them to
 * GameController and the viewport. Click and press share one selection rule. Each raycast hit is
 * mapped to a field object through InputEventBridge or VisualFieldObject, and the hit whose sprite
 * has the highest sortingOrder wins. Pointer down stores the pressed object in _gameFieldObject,
 * and pointer up clears it and always notifies GameController. InputModeMoveObject calls the drag
 * handlers through Instance, and they keep no per-drag fields. A tutorial arrow can block
 * dragging.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using com.evvidor.utils;
using com.evvidor.windows;
using flash.display;
using flash.utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace EcoFarm
{
	/// <summary>
	/// Режим использования: контролирует перемещение камеры мышью и вызов контекстных меню по клику на объекты поля.
	/// </summary>
	public class InputModeUse : IInputMode, IDragHandler, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
	{
		private static InputModeUse _instance;
		/// <summary>
		/// Shared raycast buffer for clicks and presses; hits beyond its ten slots are ignored.
		/// </summary>
		private RaycastHit2D[] _hits;

		private InputModeUse()
		{
			_hits = new RaycastHit2D[10];
		}

		public static InputModeUse Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new InputModeUse();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Object pressed on the field
		/// </summary>
		private GameFieldObject _gameFieldObject;

		public void Started()
		{
		}

		public void Finished()
		{
			// Leaving the mode hides the interactive container so it does not stay over the field
			// in another mode.
			Game.Facade.UserInterface.HideInteractiveContainer();
		}

		public void OnDrag(PointerEventData eventData)
		{
			// Unity uses pointerId −2 and −3 for the right and middle mouse buttons, so only the
			// left button (−1) and touches (0 and up) pan.
			if (eventData.pointerId < -1)
				return;
			if (BlockedByTutorial)
				return;
			// Moves the camera, reports the same delta to the camera controller's drag tracking,
			// and lets the home HUD react to the move.
			var worldDelta = GetWorldDelta(eventData);
			Game.Facade.CameraController.Translate(worldDelta);
			Game.Facade.CameraController.OnDrag(worldDelta);
			Game.Facade.UserInterface.HomeHud.OnCameraTranslate();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			var ray = Camera.main.ScreenPointToRay(eventData.position);
			Transform hitTransform = null;
			// −1 means nothing has been picked yet. The first valid hit is always taken, and later
			// hits replace it only with a strictly higher order, so ties keep the earlier hit.
			var topSortingOrder = -1;
			var numOfHits = Physics2D.GetRayIntersectionNonAlloc(ray, _hits);
			for (var i = 0; i < numOfHits; i++)
			{
				var eachHit = _hits[i];
				var ieb = eachHit.transform.gameObject.GetComponent<InputEventBridge>();

				// если есть InputEventBridge, нужно проверить, есть ли GameFieldObject в поле target
				if (ieb != null && ieb.dispObj != null)
				{
					var gfo = ieb.GetGameFieldObject();
					if (gfo == null) continue;

					// In the bridge branch, the order comes from the hit object's own
					// SpriteRenderer, and the hit transform itself is chosen.
					var spriteRenderer = eachHit.transform.gameObject.GetComponent<SpriteRenderer>();

					if (topSortingOrder < 0 || spriteRenderer.sortingOrder > topSortingOrder)
					{
						hitTransform = eachHit.transform;
						topSortingOrder = spriteRenderer.sortingOrder;
					}
				}
				else
				{
					// Covers a bridge with no dispObj, or no bridge at all. The order comes from
					// the visual object's first renderer, and the chosen transform is its game
					// field object's target.
					var vfo = ieb != null ? ieb.vfObject : eachHit.transform.gameObject.GetComponent<VisualFieldObject>();

					if (vfo == null || vfo.numOfRenderers <= 0 || vfo.gameFieldObject == null || vfo.gameFieldObject.target == null) continue;

					var spriteRenderer = vfo.GetSpriteRendererByIdx(0);

					if (topSortingOrder < 0 || spriteRenderer.sortingOrder > topSortingOrder)
					{
						hitTransform = vfo.gameFieldObject.target.transform;
						topSortingOrder = spriteRenderer.sortingOrder;
					}
				}
			}

			// Hidden before any hit check, so every click, even on empty space, closes the
			// container.
			Game.Facade.UserInterface.HideInteractiveContainer();

			if (hitTransform == null)
			{
				GameController.instance.OnVoidClick();
				return;
			}

			// The chosen transform must carry an InputEventBridge; otherwise the click is dropped
			// without a void-click call.
			var bridge = hitTransform.gameObject.GetComponent<InputEventBridge>();
			if (bridge == null)
			{
				return;
			}

			var gameFieldObject = bridge.GetGameFieldObject();
			if (gameFieldObject == null)
			{
				return;
			}
			var field = gameFieldObject.field;
			if (field == null)
			{
				Debug.LogWarning("Hit: Object without field... Ignoring...");
				return;
			}

			// The event carries the field's objectUnderCursor, bonusUnderCursor and
			// vehicleUnderCursor after this refresh, not the raycast hit. The hit only decides
			// whether a field click happens and on which field.
			field.checkObjectsUnderCursor (false);

			GameController.instance.viewPort.dispatchEvent(
				new GameViewPortEvent(GameViewPortEvent.VIEWPORT_CLICK, field.objectUnderCursor, field.bonusUnderCursor,
					field.vehicleUnderCursor, null, null));
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.pointerId < -1)
				return;
			if (BlockedByTutorial)
				return;
			// Starting a pan also hides the vignette and notifies GameController.
			Game.Facade.CameraController.OnBeginDrag();
			Game.Facade.UserInterface.HideVignette();
			GameController.instance.OnBeginDrag();
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.pointerId < -1)
				return;
			if (BlockedByTutorial)
				return;
			// The final frame's delta is handed to the camera controller with the end of the drag.
			var worldDelta = GetWorldDelta(eventData);
			Game.Facade.CameraController.OnEndDrag(worldDelta);
		}

		private bool BlockedByTutorial
		{
			get
			{
				var tm = Game.Facade.TutorialManager;
				// Dragging is blocked only while the tutorial arrow blocks input and points at the
				// field or a field object, or points at the GUI while an object is held.
				return tm.BlockedByTutorialArrow &&
				(tm.TutorialArrow.Mode == TutorialArrow.ModeEnum.Field ||
				tm.TutorialArrow.Mode == TutorialArrow.ModeEnum.FieldObject ||
				(tm.TutorialArrow.Mode == TutorialArrow.ModeEnum.Gui && GameController.instance.objectInHand != null));
			}
		}

		private static Vector3 GetWorldDelta(PointerEventData eventData)
		{
            // Touch deltas are divided by the touch count so several fingers do not multiply the
            // pan. With two touches, a delta of (20,0) counts as (10,0) for this event. The mouse
            // (pointerId −1) divides by 1.
            var count = eventData.pointerId != -1? Input.touchCount: 1;
            var world1 = IsoMath.ScreenToWorld(Vector3.zero);
			var world2 = IsoMath.ScreenToWorld(eventData.delta / count);
			// Subtracting the delta's world point from the origin's world point reverses the
			// pointer motion, so the field moves with the finger.
			return world1 - world2;
		}

		/// <summary>
		/// Called on pointer down - set up the system for touching plants or field
		/// </summary>
		/// <param name="eventData"></param>
		public void OnPointerDown(PointerEventData eventData)
		{
			var ray = Camera.main.ScreenPointToRay (eventData.position);
			var hitData = new RaycastHit2D ();
			Transform hitTransform = null;
			Vector2 hitPoint = Vector2.zero;
			var topSortingOrder = -1;
			// Same selection as OnPointerClick, but it also keeps the world point of the winning
			// hit for GameController.
			var numOfHits = Physics2D.GetRayIntersectionNonAlloc(ray, _hits);
			for (var i = 0; i < numOfHits; i++)
			{
				var eachHit = _hits[i];
				var ieb = eachHit.transform.gameObject.GetComponent<InputEventBridge>();
				// если есть InputEventBridge, нужно проверить, есть ли GameFieldObject в поле target
				if (ieb != null && ieb.dispObj != null)
				{
					var gfo = ieb.GetGameFieldObject();
					if (gfo == null) continue;
					var spriteRenderer = eachHit.transform.gameObject.GetComponent<SpriteRenderer>();
					// if curren sorting order higher then overwrite
					if (topSortingOrder < 0 || spriteRenderer.sortingOrder > topSortingOrder)
					{
						hitData = eachHit;
						hitTransform = hitData.transform;
						hitPoint = hitData.point;
						topSortingOrder = spriteRenderer.sortingOrder;
					}
				}
				else
				{
					VisualFieldObject vfo = ieb != null ? ieb.vfObject : eachHit.transform.gameObject.GetComponent<VisualFieldObject>();
					if (vfo != null && vfo.numOfRenderers > 0 && vfo.gameFieldObject != null && vfo.gameFieldObject.target != null)
					{
						var spriteRenderer = vfo.GetSpriteRendererByIdx(0);
						// if curren sorting order higher then overwrite
						if (topSortingOrder < 0 || spriteRenderer.sortingOrder > topSortingOrder)
						{
							hitData = eachHit;
							hitTransform = vfo.gameFieldObject.target.transform;
							hitPoint = hitData.point;
							topSortingOrder = spriteRenderer.sortingOrder;
						}
					}
				}
			}

			// A press on empty space does nothing here; OnPointerUp still notifies GameController.
			if (hitTransform == null)
				return;
			var bridge = hitTransform.gameObject.GetComponent<InputEventBridge>();
			// no event bridge
			if (bridge == null)
			{
				return;
			}
			// no game field object
			_gameFieldObject = bridge.GetGameFieldObject();
			if (_gameFieldObject == null)
			{
				return;
			}
			// dirt
			if (_gameFieldObject.libraryItem.id == "dirt") return;
			
			// _gameFieldObject stays set from this point even when the checks below return early.
			var field = _gameFieldObject.field;

			if (field == null)
			{
				Debug.LogWarning("Hit: Object without field... Ignoring...");
				return;
			}
			// When visiting a friend, the press is not forwarded.
			if (GameController.instance.isVisitingFriend())
				return ;
			GameController.instance.OnFieldPointerPushDown(_gameFieldObject, hitPoint);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			// Cleared on every release whether or not the press reached GameController, and
			// OnFieldPointerUp is called in every case.
			_gameFieldObject = null;
			// default behaviour
			GameController.instance.OnFieldPointerUp();
		}
	}
}
