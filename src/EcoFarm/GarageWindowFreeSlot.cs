/*
 * A pooled buy-vehicle slot: it labels its button, forwards clicks to BuyVehicleClick subscribers,
 * and detaches all of them when returned to the pool.
 */
using System;
using UnityEngine;
using EcoFarm.Core;
using UnityEngine.UI;
using com.evvidor.bigfarm;

namespace EcoFarm
{
    public class GarageWindowFreeSlot : MonoBehaviour, IReturnToCacheHandler
    {
        [SerializeField] private ButtonWithText _buttonBuyVehicle = default;

        [SerializeField] private Text _buyVehicleText = default;

        private void Awake() 
        {
            _buttonBuyVehicle.Title = BigFarmTexts.TXT_VEHICLES_BUY_BTN;
            _buyVehicleText.text = BigFarmTexts.TXT_VEHICLES_BUY_BTN;
        }

        public event Action BuyVehicleClick;

        public void OnBuyVehicleClick()
        {
            // Clicks are ignored while the tutorial arrow blocks input, with no sound and no
            // event.
            if (Game.Facade.TutorialManager.BlockedByTutorialArrow)
            {
                return;
            }
            
            BigFarmSounds.instance.playClick();
            var handler = BuyVehicleClick;
            if (handler != null)
            {
                handler.Invoke();
            }
        }

        public void OnReturnToCache()
        {
            // Removes each delegate from a copied invocation list so the next owner of this pooled
            // slot starts without earlier handlers.
            if (BuyVehicleClick != null)
            {
                Delegate[] subscribers = BuyVehicleClick.GetInvocationList();

                foreach (var subscriber in subscribers)
                {
                    BuyVehicleClick -= (Action) subscriber;
                }
            }
        }
    }
}
