using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm.Billing
{
    /// <summary>
    /// Store product entry: the price fields hold the store's localized values, and the config
    /// entry links it to game settings.
    /// </summary>
    public class BillingProduct : IBillingProduct
    {
        public string Id { get; set; }

        public string StoreSpecificId { get; set; }

        /// <value>Локализованная цена на продукт</value>
        public float LocalizedPrice { get; set; }

        /// <value>Локализованная строка с ценой</value>
        public string LocalizedPriceString { get; set; }

        /// <value>Трехбуквенный код ISO 4217 для валюты цены.</value>
        public string IsoCurrencyCode { get; set; }

        public BillingConfig.Entry ProductConfig { get; set; }
    }

}
