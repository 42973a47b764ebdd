/*
 * Drives the road-building confirmation panel: it shows a localized price line, raises confirm and
 * cancel click events, and lets callers enable or disable each button. The price text is rebuilt
 * from the stored price and the current translation strings whenever Price is assigned and
 * whenever BigFarmTexts reports a new translation. That subscription is made in Awake and removed
 * in OnDestroy.
 */
using System;
using com.evvidor.bigfarm;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class HomeHudBuildRoad : MonoBehaviour
	{
		//————————————————————————————————————————————————————————————————————————————————————
		#region EXPOSED_TO_INSPECTOR
		//————————————————————————————————————————————————————————————————————————————————————
		#pragma warning disable 0649
		[SerializeField] private Button _confirmButton;
		[SerializeField] private Button _cancelButton;
		[SerializeField] private Text _priceText;
		#pragma warning restore 0649
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————
		//————————————————————————————————————————————————————————————————————————————————————
		#region PRIVATE_FIELDS
		//————————————————————————————————————————————————————————————————————————————————————
		private Action _confirmClick;
		private Action _cancelClick;
		
		/// <summary>
		/// Starts at 0, so the text built in Awake shows a zero price until Price is assigned.
		/// </summary>
		private int _price;
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————
		//————————————————————————————————————————————————————————————————————————————————————------------------------
		#region UNITY_CALLBACKS_&_EVENT_HANDLERS
		//————————————————————————————————————————————————————————————————————————————————————
		private void Awake()
		{
			// The static event keeps a reference to this component, and OnDestroy removes it so no
			// later translation writes to a destroyed label. The immediate call fills the text
			// before any translation event arrives.
			BigFarmTexts.TranslationLoaded += UpdatePriceText;
			UpdatePriceText();
		}

		private void OnDestroy()
		{
			BigFarmTexts.TranslationLoaded -= UpdatePriceText;
		}

		private void UpdatePriceText()
		{
			// Example: with Price 25 the label reads the road text, a space, 25, a space, then the
			// coins text.
			_priceText.text = BigFarmTexts.TXT_BUILDING_PANEL_ROAD + " " + Price + " " + BigFarmTexts.TXT_BUILDING_PANEL_ROAD_COINS;
		}
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————
		//————————————————————————————————————————————————————————————————————————————————————
		#region PUBLIC_METHODS
		//————————————————————————————————————————————————————————————————————————————————————
		public event Action ConfirmClick
		{ add { _confirmClick += value; } remove { _confirmClick -= value; } }

		public event Action CancelClick
		{ add { _cancelClick += value; } remove { _cancelClick -= value; } }

		/// <summary>
		/// These toggle interactable only; the buttons stay visible while disabled.
		/// </summary>
		public bool CanCancel { set { _cancelButton.interactable = value; } }
		public bool CanConfirm { set { _confirmButton.interactable = value; } }

		public int Price
		{
			set
			{
				// Stored first because UpdatePriceText reads the value back through the getter.
				_price = value;
				UpdatePriceText();
			}
			get { return _price; }
		}

		public void OnConfirmClick()
		{
			if (_confirmClick != null) _confirmClick();
		}

		public void OnCancelClick()
		{
			if (_cancelClick != null) _cancelClick();
		}
		#endregion
		//————————————————————————————————————————————————————————————————————
	}
}
