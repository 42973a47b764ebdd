/*
 * Initialize must run before either buy button is clicked, because it stores the sector number
 * that GetPrice reads and the cell that Buy places and sends. A click then checks the chosen
 * resource and, if there is enough, closes the window and updates local state right away: it
 * deducts the price, adds one to the territory count and places the new territory object. After
 * that it sends the matching buy packet without waiting for a reply.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.network;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// Buys one 8x8 land sector for coins or banknotes. The price is the extensionNumber-th entry
    /// of BigFarmGlobals.ExtensionPricesCoins/ExtensionPricesMoney (the last one past the end);
    /// a bought sector (areaX/areaY: its first cell, as GameController.TryToBuySector passes it) gets its
    /// "opened_territory" object, which unlocks it on the ground, and one more "opened_territory" in the count
    /// of bought territories that the next sector's price is read from.
    /// </summary>
    public class BuyExtensionWindow : WindowWithCloseButton
    {
        [SerializeField] private Text _text;
        [SerializeField] private ButtonWithPrice _buyForCoinsButton;
        [SerializeField] private ButtonWithPrice _buyForMoneyButton;

        /// <summary>
        /// Read as 1-based by GetPrice, so sector number 1 takes the first price.
        /// </summary>
        private int _extensionNumber;
        private int _areaX;
        private int _areaY;

        public void Initialize(int extensionNumber, int areaX, int areaY)
        {
            _extensionNumber = extensionNumber;
            _areaX = areaX;
            _areaY = areaY;
            Title = BigFarmTexts.TXT_BUY_EXTENSION_TITLE;
            _text.text = BigFarmTexts.TXT_BUY_EXTENSION_TEXT;
            _buyForCoinsButton.Title = BigFarmTexts.TXT_BUY_EXTENSION_BTN;
            _buyForMoneyButton.Title = BigFarmTexts.TXT_BUY_EXTENSION_BTN;
            // A table that is null or empty gives a price of 0, and its button is then hidden by
            // the line after next.
            _buyForCoinsButton.Price = GetPrice(BigFarmGlobals.ExtensionPricesCoins);
            _buyForMoneyButton.Price = GetPrice(BigFarmGlobals.ExtensionPricesMoney);
            _buyForCoinsButton.gameObject.SetActive(BigFarmGlobals.ExtensionPricesCoins != null && BigFarmGlobals.ExtensionPricesCoins.Count > 0);
            _buyForMoneyButton.gameObject.SetActive(BigFarmGlobals.ExtensionPricesMoney != null && BigFarmGlobals.ExtensionPricesMoney.Count > 0);
        }

        private int GetPrice(List<int> prices)
        {
            if (prices == null || prices.Count == 0)
            {
                return 0;
            }
            // Example with three prices: number 1 takes index 0, number 5 is clamped to index 2,
            // and 0 or a negative number is clamped to index 0.
            return prices[Mathf.Clamp(_extensionNumber - 1, 0, prices.Count - 1)];
        }

        public void OnBuyForCoinsClick()
        {
            // The price is read again at click time, from the same table and the same sector
            // number that Initialize used.
            Buy("item_coin", GetPrice(BigFarmGlobals.ExtensionPricesCoins), BigFarmNetworkPacket.METHOD_BUY_EXTENSION_FOR_COINS);
        }

        public void OnBuyForMoneyClick()
        {
            Buy("item_money", GetPrice(BigFarmGlobals.ExtensionPricesMoney), BigFarmNetworkPacket.METHOD_BUY_EXTENSION_FOR_MONEY);
        }

        private void Buy(string resourceId, int price, string method)
        {
            var game = GameController.instance;
            // When the resource is short, the bank opens on that resource, and this window stays
            // open with nothing spent.
            if (game.getResourceValue(resourceId) < price)
            {
                com.evvidor.bigfarm.gui.BigFarmGUI.instance.openBankWindow(true, resourceId);
                return;
            }
            BigFarmSounds.instance.playCoinOut();
            Game.Facade.WindowsManager.CloseWindow();
            game.modifyResourceValue(resourceId, -price);
            // This raised count is what the next window's sector number is derived from.
            game.modifyResourceValue("opened_territory", 1);

            // The object is built from the library item and placed at the cell also sent to the
            // server, so the client and the server name the same sector.
            var territory = new GameFieldObject(Library.instance.getItemById("opened_territory"));
            territory.isoX = _areaX;
            territory.isoY = _areaY;
            game.field.addObject(territory);

            var packet = new BigFarmNetworkPacket(method);
            packet.addField(BigFarmNetworkPacket.FIELD_X, _areaX);
            packet.addField(BigFarmNetworkPacket.FIELD_Y, _areaY);
            // The rounded game-clock time of the purchase goes along with the cell.
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, Singleton<TimeManager>.Instance.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }
    }
}
