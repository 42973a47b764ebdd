using System.Xml;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// What an item adds to (positive) or takes from (negative) the city: &lt;modifierData
    /// population electricity modGovernment modCommerce modEcology modBeauty modWarehouse
    /// modWarehouse2 modGarage modTerminal modSchool modPort modRecycle modTaxi modPolice modFire
    /// modAmbulance garageType garageCapacity&gt;. garageType is a TransportFieldObject.TYPE_* value;
    /// garageCapacity (capacity) is the places a garage building offers, or, negative, the
    /// places a vehicle takes.
    /// </summary>
    public class LibraryItemModifierData
    {
        public int population;
        public int electricity;
        public int government;
        public int commerce;
        public int ecology;
        public int beauty;
        public int warehouseCapacity;
        public int warehouse2Capacity;
        public int garageCapacity;
        public int terminalCapacity;
        public int schoolCapacity;
        public int portCapacity;
        public int recycleCapacity;
        public int taxiCapacity;
        public int police;
        public int fire;
        public int ambulance;
        public int garageType;
        public int capacity;

        public LibraryItemModifierData()
        {
        }

        public LibraryItemModifierData parseFromXMLNode(XmlNode node)
        {
            population = intAttr(node, "population");
            electricity = intAttr(node, "electricity");
            government = intAttr(node, "modGovernment");
            commerce = intAttr(node, "modCommerce");
            ecology = intAttr(node, "modEcology");
            beauty = intAttr(node, "modBeauty");
            warehouseCapacity = intAttr(node, "modWarehouse");
            warehouse2Capacity = intAttr(node, "modWarehouse2");
            garageCapacity = intAttr(node, "modGarage");
            terminalCapacity = intAttr(node, "modTerminal");
            schoolCapacity = intAttr(node, "modSchool");
            portCapacity = intAttr(node, "modPort");
            recycleCapacity = intAttr(node, "modRecycle");
            taxiCapacity = intAttr(node, "modTaxi");
            police = intAttr(node, "modPolice");
            fire = intAttr(node, "modFire");
            ambulance = intAttr(node, "modAmbulance");
            garageType = intAttr(node, "garageType");
            capacity = intAttr(node, "garageCapacity");
            return this;
        }

        private static int intAttr(XmlNode node, string name)
        {
            return node.Attributes[name] != null ? int.Parse(node.Attributes[name].Value) : 0;
        }
    }
}
