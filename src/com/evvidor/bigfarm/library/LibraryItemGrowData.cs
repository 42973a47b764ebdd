using System.Xml;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// Crop or tree growth: &lt;growData growTime witherTime&gt; with &lt;row value url/&gt;
    /// pictures (value 0..1 growing, 2 withered) and a &lt;bonus&gt; harvest price node.
    /// </summary>
    public class LibraryItemGrowData
    {
        public double growTime;
        public double witherTime;
        public Vector<PriceVO> bonus = new Vector<PriceVO>(new PriceVO[0]);
        public Vector<LibraryItemGrowDataRow> rows = new Vector<LibraryItemGrowDataRow>(new LibraryItemGrowDataRow[0]);

        public LibraryItemGrowData()
        {
        }

        /// <summary>
        /// The row with the highest value not above pct. In altMode (a tree growing again after a
        /// harvest) the planting row (value 0) is skipped.
        /// </summary>
        public LibraryItemGrowDataRow getRowByPercent(double pct, bool altMode = false)
        {
            LibraryItemGrowDataRow result = null;
            foreach (LibraryItemGrowDataRow row in rows.args)
            {
                if (altMode && row.value == 0)
                    continue;
                if (row.value <= pct && (result == null || row.value >= result.value))
                    result = row;
            }
            if (result == null && altMode)
                return getRowByPercent(pct, false);
            return result;
        }

        public LibraryItemGrowDataRow getFullyGrownState()
        {
            return getRowByPercent(1);
        }

        public LibraryItemGrowData parseFromXMLNode(XmlNode node)
        {
            if (node.Attributes["growTime"] != null)
                growTime = double.Parse(node.Attributes["growTime"].Value, System.Globalization.CultureInfo.InvariantCulture);
            if (node.Attributes["witherTime"] != null)
                witherTime = double.Parse(node.Attributes["witherTime"].Value, System.Globalization.CultureInfo.InvariantCulture);
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "row")
                    rows.push(new LibraryItemGrowDataRow().parseFromXMLNode(child));
                else if (child.Name == "bonus")
                    bonus = PriceVO.parsePriceNode(child);
            }
            return this;
        }
    }
}
