/*
 * Shows the selection hint panel with a localized intro line and a single confirm click event. The
 * intro is set from BigFarmTexts in Awake and again each time a translation loads, and the handler
 * is unsubscribed in OnDestroy. The public OnConfirmClick forwards a click to the handlers of
 * ConfirmClick.
 */
using System;
using com.evvidor.bigfarm;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class HomeHudSelect : MonoBehaviour
	{
		//————————————————————————————————————————————————————————————————————————————————————
		#region EXPOSED_TO_INSPECTOR
		//————————————————————————————————————————————————————————————————————————————————————
		#pragma warning disable 0649
		[SerializeField] private Text _introText;
		#pragma warning restore 0649
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————

		//————————————————————————————————————————————————————————————————————————————————————
		#region PRIVATE_FIELDS
		//————————————————————————————————————————————————————————————————————————————————————
		private Action _confirmClick;

		#endregion
		//————————————————————————————————————————————————————————————————————————————————————		
		
		//————————————————————————————————————————————————————————————————————————————————————
		#region NONPUBLIC_METHODS
		//————————————————————————————————————————————————————————————————————————————————————
		private void TranslationLoadedHandler()
		{			
			// Overwrites the label, so any text set earlier through IntroText is replaced whenever
			// a translation loads.
			IntroText = BigFarmTexts.TXT_BUILDING_PANEL_INTRO;						
		}
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————
		//————————————————————————————————————————————————————————————————————————————————————------------------------
		#region UNITY_CALLBACKS_&_EVENT_HANDLERS
		//————————————————————————————————————————————————————————————————————————————————————

		private void Awake()
		{
			// Runs once before subscribing so the label already holds the current translation when
			// the panel first appears.
			TranslationLoadedHandler();
			BigFarmTexts.TranslationLoaded += TranslationLoadedHandler;
		}

		private void OnDestroy()
		{
			// Removing the handler stops the static event from holding this component and calling
			// into it after destruction.
			BigFarmTexts.TranslationLoaded -= TranslationLoadedHandler;
		}
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————
		//————————————————————————————————————————————————————————————————————————————————————
		#region PUBLIC_METHODS
		//————————————————————————————————————————————————————————————————————————————————————
		public event Action ConfirmClick
		{ add { _confirmClick += value; } remove { _confirmClick -= value; } }

		/// <summary>
		/// Write-only, and nothing is kept apart from the label text itself.
		/// </summary>
		public string IntroText { set { _introText.text = value; } }

		public void OnConfirmClick()
		{
			// Does nothing when no handler is subscribed.
			if (_confirmClick != null) _confirmClick();
		}
		#endregion
		//————————————————————————————————————————————————————————————————————————————————————
	}
}
