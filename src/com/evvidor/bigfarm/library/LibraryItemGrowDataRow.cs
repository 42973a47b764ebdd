/*
 * Holds one row of growth data, a number and a url, given to the constructor or read from a node's
 * value and url attributes. parseFromXMLNode keeps whatever the constructor set for any attribute
 * the node lacks.
 */
using System.Globalization;
using System.Xml;

namespace com.evvidor.bigfarm.library
{
    public class LibraryItemGrowDataRow
    {
        /// <summary>
        /// NaN marks a row with no value. NaN never equals itself, so callers must test it with
        /// double.IsNaN.
        /// </summary>
        public LibraryItemGrowDataRow(string _url = null, double _value = double.NaN)
        {
            this.url = _url;
            this.value = _value;
            return;
        }

        public LibraryItemGrowDataRow parseFromXMLNode(XmlNode node)
        {
            if (node.Attributes["value"] != null)
            {
                // Parsed with the invariant culture, so a value like "0.5" reads the same
                // whatever the device's decimal separator.
                this.value = double.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
            }
            if (node.Attributes["url"] != null)
            {
                // A node without a url attribute keeps the url passed to the constructor.
                this.url = node.Attributes["url"].Value;
            }
            return this;
        }
        public double value;
        public string url;
    }
}
