/*
 * Forwards a button click as a parameterless Click event, ignored when nothing is subscribed.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
  public class ShopWindowItemBuySlot : MonoBehaviour {

    public event Action Click;

    public void OnClick() {
      if (Click != null) {
        Click();
      }
    }

  }
}
