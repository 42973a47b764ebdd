/*
 * Drives a building's action panel: click events for confirm, cancel, move-to-warehouse and
 * destroy, a label for the target's name, and setters that show or hide the warehouse and destroy
 * buttons. Each of those setters re-evaluates a placeholder object so that it appears only when
 * both buttons are hidden. The public On...Click methods forward a click to whatever handlers the
 * matching event holds at that moment. ShowAnimation plays the panel's show transition through an
 * Animator on the same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class HomeHudBuild : MonoBehaviour
	{
		//————————————————————————————————————————————————————————————————————————————————————
		#region EXPOSED_TO_INSPECTOR
		//————————————————————————————————————————————————————————————————————————————————————
		#pragma warning disable 0649

		[SerializeField] private Button _moveToWarehouseButton;
		[SerializeField] private Button _destroyButton;
		[SerializeField] private Button _confirmButton;
		[SerializeField] private Button _cancelButton;
		[SerializeField] private Text _textName;
		/// <summary>
		/// Stands in for the two optional action buttons when neither is active; only
		/// UpdatePlaceholderVisibility changes it.
		/// </summary>
		[SerializeField] private GameObject _placeHolder;
		#pragma warning restore 0649
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————

		//————————————————————————————————————————————————————————————————————————————————————
		#region PRIVATE_FIELDS
		//————————————————————————————————————————————————————————————————————————————————————
		private Action _confirmClick;
		/// <summary>
		/// Backing delegates for the events below; each stays null until a handler is added and
		/// becomes null again when the last one is removed.
		/// </summary>
		private Action _cancelClick;
		private Action _moveToWarehouseClick;
		private Action _destroyClick;
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————		

		//————————————————————————————————————————————————————————————————————————————————————
		#region PUBLIC_METHODS
		//————————————————————————————————————————————————————————————————————————————————————
		public event Action ConfirmClick
		{ add { _confirmClick += value; } remove { _confirmClick -= value; } }

		public event Action CancelClick
		{ add { _cancelClick += value; } remove { _cancelClick -= value; } }

		public event Action MoveToWarehouseClick
		{ add { _moveToWarehouseClick += value; } remove { _moveToWarehouseClick -= value; } }

		public event Action DestroyClick
		{ add { _destroyClick += value; } remove { _destroyClick -= value; } }

		/// <summary>
		/// Reads and writes the label directly, so the getter returns whatever the label currently
		/// shows rather than a separately stored name.
		/// </summary>
		public string NameTarget { get { return _textName.text; } set { _textName.text = value; } }

		/// <summary>
		/// Write-only: true activates the button's GameObject and false deactivates it, then the
		/// placeholder is re-evaluated.
		/// </summary>
		public bool MoveToWarehouseButton
		{
			set
			{
				_moveToWarehouseButton.gameObject.SetActive(value);
				UpdatePlaceholderVisibility();
			}
		}

		public bool DestroyButton
		{
			set
			{
				_destroyButton.gameObject.SetActive(value);
				UpdatePlaceholderVisibility();
			}
		}

		private void UpdatePlaceholderVisibility()
		{
			// Uses activeSelf, the objects' own flags, so inactive parents do not affect the
			// result. Example: warehouse off and destroy on gives !(false || true) = false, so the
			// placeholder is hidden; both off gives true, so it shows.
			_placeHolder.SetActive(!(_moveToWarehouseButton.gameObject.activeSelf || _destroyButton.gameObject.activeSelf));
		}

		/// <summary>
		/// Invokes the handlers only if any are subscribed; with none the click does nothing.
		/// </summary>
		public void OnConfirmClick()
		{
			if (_confirmClick != null) _confirmClick();
		}

		public void OnCancelClick()
		{
			if (_cancelClick != null) _cancelClick();
		}

		public void OnMoveToWarehouseClick()
		{
			if (_moveToWarehouseClick != null) _moveToWarehouseClick();
		}

		public void OnDestroyClick()
		{
			if (_destroyClick != null) _destroyClick();
		}

		public void ShowAnimation()
		{
			// Looks up the Animator on every call, so one must sit on this GameObject, and its
			// controller needs a trigger named "Show".
			GetComponent<Animator>().SetTrigger("Show");
		}
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————
	}
}
