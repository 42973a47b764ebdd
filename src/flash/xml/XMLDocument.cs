/*
 * Extends XMLNode with public fields for the XML declaration, doctype, id map and an ignoreWhite
 * flag.
 */
namespace flash.xml
{
    public class XMLDocument : XMLNode
    {
        public object xmlDecl;
        public object docTypeDecl;
        public object idMap;
        public bool ignoreWhite;
        
        public XMLDocument(string source = null)
        {
            
        }

        public void parseXML(string source)
        {
            
        }
    }
}
