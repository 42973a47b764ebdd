using System.Xml;
using EcoFarm.Core;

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
            population = node.GetInt("population");
            electricity = node.GetInt("electricity");
            government = node.GetInt("modGovernment");
            commerce = node.GetInt("modCommerce");
            ecology = node.GetInt("modEcology");
            beauty = node.GetInt("modBeauty");
            warehouseCapacity = node.GetInt("modWarehouse");
            warehouse2Capacity = node.GetInt("modWarehouse2");
            garageCapacity = node.GetInt("modGarage");
            terminalCapacity = node.GetInt("modTerminal");
            schoolCapacity = node.GetInt("modSchool");
            portCapacity = node.GetInt("modPort");
            recycleCapacity = node.GetInt("modRecycle");
            taxiCapacity = node.GetInt("modTaxi");
            police = node.GetInt("modPolice");
            fire = node.GetInt("modFire");
            ambulance = node.GetInt("modAmbulance");
            garageType = node.GetInt("garageType");
            capacity = node.GetInt("garageCapacity");
            return this;
        }
    }
}
