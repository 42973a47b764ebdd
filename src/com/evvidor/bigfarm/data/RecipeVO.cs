using System.Xml;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// A production recipe of a building: up to two ingredients, up to three products and a
    /// duration in seconds, read from the attributes of one &lt;production&gt; child; experience is what a
    /// finished run also gives.
    /// </summary>
    public class RecipeVO
    {
        public PriceVO ingredient1;
        public PriceVO ingredient2;
        public PriceVO product;
        public PriceVO product2;
        public PriceVO product3;
        public PriceVO experience;
        public int duration;
        public bool disabled;

        public RecipeVO()
        {
        }

        /// <summary>
        /// 1 when product is itemId, 2 for product2, 3 for product3, 0 when the recipe does not
        /// yield it.
        /// </summary>
        public int hasProduct(string itemId)
        {
            if (product != null && product.item == itemId)
                return 1;
            if (product2 != null && product2.item == itemId)
                return 2;
            if (product3 != null && product3.item == itemId)
                return 3;
            return 0;
        }

        public static RecipeVO createFromXML(XmlNode node)
        {
            RecipeVO recipe = new RecipeVO();
            recipe.ingredient1 = readPrice(node, "ingredient1");
            recipe.ingredient2 = readPrice(node, "ingredient2");
            recipe.product = readPrice(node, "product1");
            recipe.product2 = readPrice(node, "product2");
            recipe.product3 = readPrice(node, "product3");
            if (node.Attributes["experience"] != null)
                recipe.experience = new PriceVO(ObjectId.ITEM_EXPERIENCE, uint.Parse(node.Attributes["experience"].Value));
            recipe.duration = node.GetInt("duration");
            recipe.disabled = node.GetBoolean("disabled");
            return recipe;
        }

        private static PriceVO readPrice(XmlNode node, string name)
        {
            if (node.Attributes[name] == null)
                return null;
            uint cnt = node.Attributes[name + "_cnt"] != null ? uint.Parse(node.Attributes[name + "_cnt"].Value) : 1;
            return new PriceVO(node.Attributes[name].Value, cnt);
        }
    }
}
