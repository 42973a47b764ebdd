/*
 * Builds a store catalog from BillingConfig entries, with each price set at one currency unit per
 * five base value, and turns completed purchases into game payments. Initialize must run before
 * any product lookup, since the product list is null until then. A purchase carries its product in
 * Data. On success, listeners are notified first, then Credit applies the bonuses and multiplier
 * and hands a PaymentVO to the game controller. A failure is only logged and reported to
 * listeners.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using EcoFarm.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EcoFarm.Billing
{
  public class BillingVK : IBilling
  {
    private string[] _currencyTexts;
    private List<IBillingProduct> _products;
    private bool _inited;
    private string _errorMsg;
    public const int MONEY_COST = 5;
    public const int COINS_COST = 250;

    public event Action<BillingPurchase> Success;

    public event Action<BillingPurchase> Fail;

    public BillingVK()
    {
      this._inited = false;
      this._errorMsg = string.Empty;
      // Three word forms for the currency name, passed with each price to StringUtils.DeclOfNum.
      this._currencyTexts = new string[3]
      {
        "голос",
        "голоса",
        "голосов"
      };
    }

    public bool Initialized
    {
      get
      {
        return this._inited;
      }
    }

    public bool HasErrors
    {
      get
      {
        return !string.IsNullOrEmpty(this._errorMsg);
      }
    }

    public List<IBillingProduct> Products
    {
      get
      {
        return this._products;
      }
    }

    public void Initialize()
    {
      BillingConfig billingConfig = new BillingConfig();
      this._products = new List<IBillingProduct>();
      foreach (BillingConfig.Entry product in billingConfig.Products)
      {
        // Integer division truncates, so a BaseValue of 12 gives a price of 2 and any value below
        // 5 gives 0; the divisor equals MONEY_COST.
        int num = product.BaseValue / 5;
        BillingVKProduct billingVkProduct = new BillingVKProduct()
        {
          Id = product.BundleId,
          StoreSpecificId = string.Empty,
          LocalizedPrice = (float) num,
          LocalizedPriceString = num.ToString(),
          IsoCurrencyCode = string.Empty,
          ProductConfig = product,
          CurrencyText = StringUtils.DeclOfNum(num, this._currencyTexts)
        };
        this._products.Add((IBillingProduct) billingVkProduct);
      }
      // Set only after every entry is added; calling Initialize again rebuilds the list from a new
      // BillingConfig.
      this._inited = true;
    }

    public void InitiatePurchase(string productId, int discount, int multiplier)
    {
      IBillingProduct product = this.GetProduct(productId);
      if (product == null)
        return;
      BillingPurchase billingPurchase = new BillingPurchase()
      {
        Id = productId,
        Multiplier = multiplier,
        DiscountValue = discount,
        Data = (object) product
      };
    }

    public void ReadyToProcessPayments()
    {
    }

    private void PurchaseSuccess(BillingPurchase purchase)
    {
      Debug.LogWarningFormat("PurchaseSuccess {0}", (object) purchase);
      Action<BillingPurchase> action = this.Success;
      if (action != null)
        action(purchase);
      // Listeners hear of the purchase before the resources are credited.
      BillingVK.Credit(purchase);
    }

    // Credits the paid pack; the store stand-in credits its paid purchases here too.
    internal static void Credit(BillingPurchase purchase)
    {
      // Data must hold an IBillingProduct, as InitiatePurchase sets it; otherwise data is null and
      // the next line throws.
      IBillingProduct data = purchase.Data as IBillingProduct;
      BillingConfig.Entry productConfig = data.ProductConfig;
      // Example: BaseValue 100 with ConstantDiscount 10 gives 110, a DiscountValue of 20 then
      // gives 132, and Multiplier 2 gives 264; each percentage step truncates.
      int num1 = productConfig.BaseValue + data.ProductConfig.BaseValue * data.ProductConfig.ConstantDiscount / 100;
      int num2 = num1 + num1 * purchase.DiscountValue / 100;
      int num3 = num2 * purchase.Multiplier;
      // The doubled flag is true only for a multiplier of exactly 2; the base value and coupons
      // come straight from the config.
      PaymentVO paymentVo = new PaymentVO(data.ProductConfig.ResourceId, 0, (uint) purchase.DiscountValue, purchase.Multiplier == 2, (uint) data.ProductConfig.BaseValue, (uint) num3, (uint) data.ProductConfig.Coupons);
      GameController.instance.OnPaymentComplete(data, paymentVo);
    }

    private void PurchaseFail(BillingPurchase purchase)
    {
      Debug.LogWarningFormat("PurchaseFail {0}", (object) purchase);
      Action<BillingPurchase> action = this.Fail;
      // A failed purchase is never credited.
      if (action == null)
        return;
      action(purchase);
    }

    /// <summary>
    /// Searches the list in order and returns the first product with a matching Id, or null if none
    /// matches.
    /// </summary>
    private IBillingProduct GetProduct(string id)
    {
      foreach (IBillingProduct current in this._products)
      {
        if (current.Id == id)
          return current;
      }
      return (IBillingProduct) null;
    }
  }

  public class BillingVKProduct : BillingProduct
  {
    public string CurrencyText;
  }
}
