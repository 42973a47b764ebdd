/*
 * Draws one collection cell for a transport library item, showing how many vehicles of that item
 * are owned and dimming the icon when there are none.
 */
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class TripsWindowCollectionItem : MonoBehaviour
    {
        [SerializeField]
        private AssetIcon _carIcon;
        [SerializeField]
        private Text _count;

        private LibraryItem _libraryItem;

        public void Initialize(LibraryItem item)
        {
            _libraryItem = item;
            _carIcon.Load(item);
            var count = GetVehiclesCount();
            // With a limit of 3 and two owned vehicles the text reads "2/3"; with a limit of 0 or
            // less it reads just "2".
            if (item.limit > 0)
                _count.text = count + "/" + item.limit;
            else
                _count.text = count.ToString();
            Enabled = count > 0;
        }

        private int GetVehiclesCount()
        {
            var result = 0;
            // Only VehicleVO entries among the item's linked objects are counted; any other linked
            // object is skipped.
            foreach (var obj in _libraryItem.linkedObjects.args)
            {
                if (!(obj is com.evvidor.bigfarm.transport.VehicleVO))
                    continue;
                result++;
            }
            return result;
        }

        public bool Enabled
        {
            set
            {
                // A count of zero tints the icon half-transparent black; otherwise it is drawn
                // untinted.
                _carIcon.Color = value == false ? new Color(0f, 0f, 0f, 0.5f) : Color.white;
            }
        }
    }
}
