/*
 * Wraps a billing backend in a singleton and relays its results. Initialize creates a BillingUnity
 * backend and subscribes to its events, and Success and Fail then pass each purchase on to this
 * class's listeners. Before Initialize is called, every call does nothing, Products is null,
 * Initialized is false and HasErrors is true. Starting a purchase logs it to analytics and shows a
 * wait timer before the backend is asked. A failure also closes a window.
 */
using System;
using System.Collections.Generic;
using EcoFarm.Core;
using EcoFarm.Game;
using UnityEngine;

namespace EcoFarm.Billing
{
    public class BillingProxy : Singleton<BillingProxy>, IBilling
    {
        public event Action<BillingPurchase> Success;
        public event Action<BillingPurchase> Fail;

        private IBilling _backend;

        public void Initialize()
        {

            // Handlers are attached before the backend's Initialize, so any Success or Fail it
            // raises during setup is already relayed.
            _backend = new BillingUnity();
            
            _backend.Success += OnSuccess;
            _backend.Fail += OnFail;
            _backend.Initialize();
        }

        public bool Initialized
        {
            get
            {
                return _backend != null && _backend.Initialized;
            }
        }

        public bool HasErrors
        {
            get
            {
                return _backend == null || _backend.HasErrors;
            }
        }
        
        public List<IBillingProduct> Products
        {
            get
            {
                
                return _backend != null ? _backend.Products : null;
            }
        }

        public void InitiatePurchase(string productId, int discount, int multiplier)
        {
            if (_backend == null)
            {
                return;
            }
            
            Facade.Analytics.OnInitiatePurchase(productId, discount , multiplier);
            Facade.UserInterface.ShowWaitTimer();
            _backend.InitiatePurchase(productId,discount,multiplier);
        }
        
        public void ReadyToProcessPayments()
        {
            if (_backend == null)
            {
                return;
            }
            _backend.ReadyToProcessPayments();
        }

        protected virtual void OnSuccess(BillingPurchase obj)
        {
            // The delegate is copied to a local first, so the null check and the call use the same
            // delegate even if a listener unsubscribes in between.
            var handler = Success;
            if (handler != null)
            {
                handler(obj);
            }
        }

        protected virtual void OnFail(BillingPurchase obj)
        {
            var handler = Fail;
            if (handler != null)
            {
                handler(obj);
            }
            // The window is closed after the Fail listeners run, even when there are none.
            Facade.WindowsManager.CloseWindow();
        }
        
 
    }
}
