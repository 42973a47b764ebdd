/*
 * A shop window tab that also carries a tab kind, chosen in the inspector and exposed read-only,
 * naming which trips window section it stands for.
 */
using UnityEngine;

namespace EcoFarm
{
    public class TripsWindowTab:ShopWindowTab
    {
        [SerializeField]
        private TripsWindowTab.TabEnum _tabType;

        public TripsWindowTab.TabEnum TabType
        {
            get
            {
                return this._tabType;
            }
        }

        public enum TabEnum
        {
            None,
            Trips,
            Garage,
            Collection
        }
    }
}
