using System.Collections.Generic;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Keeps the buildings that wait for their finish items (building states 11 and 15) and tells
	/// which items the player still lacks to finish them all.
	/// </summary>
	public class FinishBuildingHelper
	{
		private Inventory _inventory;
		private List<GameFieldObject> _buildings;

		public FinishBuildingHelper(Inventory inventory)
		{
			_inventory = inventory;
			_buildings = new List<GameFieldObject>();
		}

		public void AddBuildig(GameFieldObject gameFieldObject)
		{
			if (!_buildings.Contains(gameFieldObject))
			{
				_buildings.Add(gameFieldObject);
			}
		}

		public void RemoveBuilding(GameFieldObject gameFieldObject)
		{
			_buildings.Remove(gameFieldObject);
		}

		/// <summary>
		/// Item id to the count still missing: the finish items of every waiting building, less what
		/// was delivered to it, less what the inventory holds.
		/// </summary>
		public Dictionary<string, long> GetNeededItems()
		{
			var needed = new Dictionary<string, long>();
			foreach (var building in _buildings)
			{
				if (building.buildingData == null)
				{
					continue;
				}
				var items = building.buildingData.GetFinishItemsWithoutDelivered(true);
				if (items == null)
				{
					continue;
				}
				foreach (var item in items)
				{
					long count;
					needed.TryGetValue(item.item, out count);
					needed[item.item] = count + item.cnt;
				}
			}

			var result = new Dictionary<string, long>();
			foreach (var entry in needed)
			{
				long missing = entry.Value - _inventory.getItemQtyTotal(entry.Key);
				if (missing > 0)
				{
					result[entry.Key] = missing;
				}
			}
			return result;
		}
	}
}
