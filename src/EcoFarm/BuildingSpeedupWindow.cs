using System;
using System.Collections;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.network;
using com.evvidor.utils;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Offers to finish a building's construction or production at once for banknotes: shows the
    /// time left and the price (one banknote for each started hour left), and on Speed up pays,
    /// ends the phase and tells the server (building_speedup).
    /// </summary>
    public class BuildingSpeedupWindow : WindowWithCloseButton
    {
        [SerializeField] private RectTransform _frame;
        [SerializeField] private Text _timeTitleText;
        [SerializeField] private Text _timeText;
        [SerializeField] private Text _priceTitleText;
        [SerializeField] private ButtonWithPrice _speedupButton;

        private GameFieldObject _gameFieldObject;
        private readonly Vector3[] _corners = new Vector3[4];

        public void Initialize(GameFieldObject gameFieldObject)
        {
            _gameFieldObject = gameFieldObject;
            bool production = gameFieldObject.buildingData.state == 4;
            Title = production ? BigFarmTexts.TXT_BUILDING_SPEEDUP_PRODUCTION_TITLE : BigFarmTexts.TXT_BUILDING_SPEEDUP_TITLE;
            _timeTitleText.text = production ? BigFarmTexts.TXT_BUILDING_SPEEDUP_PRODUCTION_TIME : BigFarmTexts.TXT_BUILDING_SPEEDUP_TIME;
            _priceTitleText.text = BigFarmTexts.TXT_BUILDING_SPEEDUP_PRICE;
            _speedupButton.Title = BigFarmTexts.TXT_BTN_SPEEDUP;
            Refresh();
        }

        /// <summary>
        /// The window's frame in world space, corners in GetWorldCorners order (0 bottom-left,
        /// 1 top-left, 2 top-right, 3 bottom-right).
        /// </summary>
        public Vector3[] GetWorldCorners()
        {
            _frame.GetWorldCorners(_corners);
            return _corners;
        }

        private double TimeLeft
        {
            get { return _gameFieldObject.buildingData.getBuildingTimeLeft(); }
        }

        private int Price
        {
            get { return Math.Max(1, (int)Math.Ceiling(TimeLeft / 3600.0)); }
        }

        private void OnEnable()
        {
            StartCoroutine(TimerCoroutine());
        }

        /// <summary>
        /// The window closes by itself once the phase is over.
        /// </summary>
        private IEnumerator TimerCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(1f);
                if (_gameFieldObject == null)
                {
                    continue;
                }
                if (TimeLeft <= 0 && Game.Facade.WindowsManager.IsWindowOnTopAndActive(this))
                {
                    Game.Facade.WindowsManager.CloseWindow();
                    yield break;
                }
                Refresh();
            }
        }

        private void Refresh()
        {
            _timeText.text = Utils.secondsLeftToHuman((int)TimeLeft);
            _speedupButton.Price = Price;
        }

        public void OnSpeedupClick()
        {
            int price = Price;
            var game = GameController.instance;
            if (game.getResourceValue("item_money") < price)
            {
                com.evvidor.bigfarm.gui.BigFarmGUI.instance.openBankWindow(true, "item_money");
                return;
            }
            Game.Facade.WindowsManager.CloseWindow();
            BigFarmSounds.instance.playSpeedUp();
            game.modifyResourceValue("item_money", -price);
            // Moving the phase start back by the time left ends the phase on the next state update.
            _gameFieldObject.buildingData.buildingTime -= TimeLeft;
            _gameFieldObject.buildingData.updateVisualState();

            var packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_BUILDING_SPEEDUP);
            packet.addField(BigFarmNetworkPacket.FIELD_OID, _gameFieldObject.objectId);
            packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, price);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, Singleton<TimeManager>.Instance.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }
    }
}
