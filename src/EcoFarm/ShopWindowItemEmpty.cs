/*
 * Shows the localized empty-list text once, on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
  public class ShopWindowItemEmpty : MonoBehaviour {
    [SerializeField]
    Text _emptyText;

    private void Awake() {
      _emptyText.text = LocalTexts.Empty;
    }
  }
}
