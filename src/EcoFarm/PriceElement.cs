/*
 * Shows one price entry as an item icon plus its count, loading the icon from the item that
 * Library returns for the price's item id.
 */
using UnityEngine;
using UnityEngine.UI;

using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.utils;
using Debug = UnityEngine.Debug;

namespace EcoFarm
{
    public class PriceElement : MonoBehaviour
    {
        [SerializeField]
        AssetIcon _icon;
        [SerializeField]
        Text _price;

        Color _defaultColor;

        public void Initialize(PriceVO price, bool showXSign = false)
        {
            _defaultColor = _price.color;

            var item = Library.instance.getItemById(price.item);
            if (item == null)
            {
                Debug.LogErrorFormat("PriceElement with incorrect item: {0}", price.item);
            }

            _icon.Load(item);
            // With showXSign and a cnt of 5 the text reads "x5"; without it the text reads "5".
            _price.text = string.Format("{0}{1}", showXSign ? "x" : string.Empty, price.cnt);
        }

        public int Cnt
        {
            // Replaces the whole text, so any "x" prefix set by Initialize is dropped.
            set { _price.text = value.ToString(); }
        }

        public void SetTextColor(Color color)
        {
            _price.color = color;
            // Expects an Outline component on the price text's object; the outline is always set
            // to a fixed dark red, whatever color is passed.
            _price.GetComponent<Outline>().effectColor = new Color(0.64f, 0.01f, 0.0f);
        }
    }
}
