/*
 * Holds the tutorial's event hooks. Initialize creates five delegate proxies once and forwards the
 * transport manager's vehicle-state events and the window manager's show and hide events into
 * them. Tutorial steps can then subscribe to the proxies, and AbortCurrentTutorialEvents detaches
 * them all at once. The class also exposes the UI's tutorial arrow and reports whether a visible,
 * obligatory arrow blocks input. Obsolete lowercase members delegate to
 * com.evvidor.bigfarm.TutorialManager.
 */
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.gui;
using EcoFarm.Core;
using System.Collections.Generic;
using EcoFarm.Events;
using com.evvidor.utils;
using UnityEngine;

namespace EcoFarm.Tutorial
{
	public class TutorialManager : Singleton<TutorialManager>
	{
		public TutorialManager()
		{
		}
		
		/// <summary>
		/// Filled by Initialize, which must run before AbortCurrentTutorialEvents because that
		/// method iterates this list.
		/// </summary>
		private List<IDelegateProxy> _delegateProxies;
		public DelegateProxy<VehicleVO> OnVehicleStateChange;
		public DelegateProxy<IWindow> OnWindowShowStart;
		public DelegateProxy<IWindow> OnWindowShowFinish;
		public DelegateProxy<IWindow> OnWindowHideStart;
		public DelegateProxy<IWindow> OnWindowHideFinish;

		public TutorialArrow TutorialArrow => Game.Facade.UserInterface.TutorialArrow;

		public bool BlockedByTutorialArrow
		{
			get
			{
				TutorialArrow arrow = TutorialArrow;
				return arrow != null && arrow.Visible && arrow.Obligatory;
			}
		}
		
		public void ContinueTutorial()
		{
			if (BlockedByTutorialArrow)
			{
				showNextTutorialArrow();
			}
		}

		public void Initialize()
		{
	        UnityEngine.Debug.Log("TutorialManager: Initialize()");
			// A second call returns early, so the manager events are not subscribed twice and the
			// existing proxies keep their handlers.
			if (_delegateProxies != null)
				return;
			_delegateProxies = new List<IDelegateProxy>();

			_delegateProxies.Add(OnVehicleStateChange = new DelegateProxy<VehicleVO>());
			_delegateProxies.Add(OnWindowShowStart = new DelegateProxy<IWindow>());
			_delegateProxies.Add(OnWindowShowFinish = new DelegateProxy<IWindow>());
			_delegateProxies.Add(OnWindowHideStart = new DelegateProxy<IWindow>());
			_delegateProxies.Add(OnWindowHideFinish = new DelegateProxy<IWindow>());

			// The manager events feed the proxies rather than tutorial code, so RemoveAll on a
			// proxy detaches tutorial handlers while the manager subscriptions stay in place.
			Game.Facade.TransportManager.VehicleStateChanged += OnVehicleStateChange.Invoke;
			// The window events pass an item, and only its Window reaches the proxy subscribers.
			Game.Facade.WindowsManager.WindowShowStart += item => OnWindowShowStart.Invoke(item.Window);
			Game.Facade.WindowsManager.WindowShowFinish += item => OnWindowShowFinish.Invoke(item.Window);
			Game.Facade.WindowsManager.WindowHideStart += item => OnWindowHideStart.Invoke(item.Window);
			Game.Facade.WindowsManager.WindowHideFinish += item => OnWindowHideFinish.Invoke(item.Window);
		}

		public void UpdateSuspendedArrow()
		{
			if (TutorialArrow == null)
				return;
			TutorialArrow.UpdateSuspended();
		}

		public void AbortCurrentTutorialEvents()
		{
			UnityEngine.Debug.Log($"TutorialManager: AbortCurrentTutorialEvents");
			TutorialArrow.Kill();
			// Every proxy is emptied, so handlers registered by the aborted steps no longer fire
			// on later vehicle or window events.
			foreach (var proxy in _delegateProxies)
			{
				proxy.RemoveAll();
			}
		}

        [System.Obsolete]
        public new static TutorialManager instance
        {
            get
            {
	            return Singleton<TutorialManager>.Instance;
            }
        }

        [System.Obsolete]
        public void showNextTutorialArrow()
        {
            com.evvidor.bigfarm.TutorialManager.instance.showNextTutorialArrow();
        }

        [System.Obsolete]
        public bool isCurrTutorialObligatory()
        {
            return com.evvidor.bigfarm.TutorialManager.instance.isCurrTutorialObligatory();
        }

        /// <summary>
        /// Resets both this manager's arrow and proxies and the older manager's tutorial events.
        /// </summary>
        [System.Obsolete]
        public void abortCurrentTutorialEvents()
        {
	        AbortCurrentTutorialEvents();
            com.evvidor.bigfarm.TutorialManager.instance.abortCurrentTutorialEvents();
        }
	}
}
