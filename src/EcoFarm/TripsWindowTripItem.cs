/*
 * Shows one trip a vehicle can take: its title, car and cargo icons, the cargo held against the
 * amount needed, reward icons, a fuel requirement and the trip time. Initialize stores the trip
 * and vehicle, clears _iconInitialized and creates the icon lists on first use. It then runs
 * Refresh for the counts and UpdateVisualState for everything else. Refresh can be called again
 * later to update the counts alone, while the visual part runs only once per Initialize.
 * OnSendClick passes this item to SendClick listeners, so they can read Trip and Vehicle from it.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using com.evvidor.utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class TripsWindowTripItem : MonoBehaviour
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        public TripsWindowCar tripsWindowCar;

        [SerializeField]
        public TripsWindowTripCargo tripsWindowTripCargo;

        [SerializeField]
        private Text _produceText;

        [SerializeField]
        private Transform _produceContainer;

        [SerializeField]
        private Text _requireText;

        [SerializeField]
        private Transform _requireContainer;

        [SerializeField]
        private TripsWindowRequiredItem _requiredItem;

        [SerializeField]
        private Text _timerText;

        /// <summary>
        /// Pool of reward icons, grown on demand and reused across Initialize calls.
        /// </summary>
        private List<ShopWindowInfoIcon> _produce;

        /// <summary>
        /// Only the first entry is ever created and used, and it shows the fuel cost.
        /// </summary>
        private List<TripsWindowRequiredItem> _require;

        private TripVO _trip;

        private VehicleVO _vehicle;

        /// <summary>
        /// Guards UpdateVisualState so icons are rebuilt once per Initialize rather than on every
        /// refresh.
        /// </summary>
        private bool _iconInitialized;

        public event Action<TripsWindowTripItem> SendClick;

        private void Awake()
        {
            _produceText.text = BigFarmTexts.TXT_TRIPS_REWARD;
            _requireText.text = BigFarmTexts.TXT_TRIPS_REQUIRE;
            tripsWindowTripCargo.ButtonText = BigFarmTexts.TXT_TRIPS_SEND_BTN;
        }

        public void Initialize(TripVO trip, VehicleVO vehicle)
        {
            _vehicle = vehicle;
            // Cleared so UpdateVisualState rebuilds the icons for the new trip.
            _iconInitialized = false;
            _trip = trip;
            _titleText.text = trip.cargo.title;
            if (_produce == null)
            {
                _produce = new List<ShopWindowInfoIcon>();
            }
            if (_require == null)
            {
                _require = new List<TripsWindowRequiredItem>();
            }
            Refresh();
            UpdateVisualState();
        }

        public void Refresh()
        {
            if (_trip == null)
            {
                return;
            }
            // The held amount of the cargo resource is compared with trip.cnt, cast to int, to
            // colour the count and set the check mark.
            int resourceValue = GameController.instance.getResourceValue(_trip.cargo.id);
            tripsWindowTripCargo.SetCount(resourceValue, (int)_trip.cnt);
        }

        public TripVO Trip
        {
            get
            {
                return _trip;
            }
        }

        public VehicleVO Vehicle
        {
            get
            {
                return _vehicle;
            }
        }

        public void OnSendClick()
        {
            Action<TripsWindowTripItem> sendClick = SendClick;
            if (sendClick != null)
            {
                sendClick(this);
            }
        }

        private void UpdateVisualState()
        {
            if (_iconInitialized || _trip == null)
            {
                return;
            }
            _iconInitialized = true;
            tripsWindowCar.LibraryItem = _trip.vehicle;
            tripsWindowTripCargo.LibraryItem = _trip.cargo;
            List<PriceVO> args = _trip.reward.args;
            // All pooled reward icons are hidden first, so if the last trip had 3 rewards and this
            // one has 2, the third stays hidden.
            foreach (ShopWindowInfoIcon text in _produce)
            {
                text.gameObject.SetActive(false);
            }
            for (int i = 0; i < args.Count; i++)
            {
                PriceVO priceVO = args[i];
                // The pool grows only when index i has no icon yet, e.g. i = 2 with 2 pooled icons
                // adds a third.
                if (_produce.Count < i + 1)
                {
                    _produce.Add(UnityEngine.Object.Instantiate<ShopWindowInfoIcon>(PrefabsList.Instance.ShopWindowInfoIcon, _produceContainer, false));
                }
                ShopWindowInfoIcon shopWindowInfoIcon = _produce[i];
                shopWindowInfoIcon.ResourceId = priceVO.item;
                shopWindowInfoIcon.Text = priceVO.cnt.ToString();
                shopWindowInfoIcon.gameObject.SetActive(true);
            }
            if (_require.Count == 0)
            {
                _require.Add(UnityEngine.Object.Instantiate<TripsWindowRequiredItem>(_requiredItem, _requireContainer));
            }
            // The fuel cost is shown as the oil resource, with the trip's fuel amount as its
            // count.
            _require[0].ResourceId = "item_oil";
            _require[0].Text = _trip.fuel.ToString();
            _timerText.text = Utils.secondsLeftToHuman2(_trip.time);
        }
    }
}
