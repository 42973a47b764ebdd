using com.evvidor.bigfarm.library;
using EcoFarm.Core;
using UnityEngine;

namespace EcoFarm
{
    /// <summary>
    /// An icon that shows a sprite: given, from the sprite list by resource id, from a bundled
    /// content asset or from a web URL, loaded as the shop icon loads it.
    /// </summary>
    public class AssetIcon : ShopAssetIcon
    {
        public Color Color
        {
            get { return _image.color; }
            set { _image.color = value; }
        }

        /// <summary>
        /// Empties the icon, so a reused one shows nothing of its previous item.
        /// </summary>
        public void Initialize()
        {
            _image.sprite = null;
            _image.enabled = false;
        }

        /// <summary>
        /// A resource id (item_coin, item_oil ...) has its own icon; any other id is a library item.
        /// </summary>
        public void LoadByResourceId(string id)
        {
            Sprite sprite = Singleton<SpritesList>.Instance.GetIcon(id);
            if (sprite != null)
                Load(sprite);
            else
                Load(Library.instance.getItemById(id));
        }
    }
}
