using System.Xml;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// Marks a catalogue item as a road tile (&lt;roadData/&gt;); callers only test it for null.
    /// </summary>
    public class LibraryItemRoadData
    {
        public LibraryItemRoadData()
        {
        }

        public LibraryItemRoadData parseFromXMLNode(XmlNode node)
        {
            return this;
        }
    }
}
