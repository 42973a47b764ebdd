/*
 * Extension helpers over price lists and library items. They merge and count PriceVO amounts by
 * item id and find the first field object along an item's child chain. They also pick the plants
 * and buildings that yield a given item id.
 */
using System.Collections.Generic;

using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.field;


using flash.geom;
using UnityEngine;

namespace EcoFarm.Core
{
    public static class CollectionsUtils
    {
        /// <summary>
        /// Only buildings with one of these two type codes are searched for recipes.
        /// </summary>
        private const int BuildingTypeProd = 3;
        private const int BuildingTypeCommon = 10;

        // List<PriceVO> extensions
        public static void AddRange(this List<PriceVO> list, Vector<PriceVO> vector)
        {
            list.AddRange(vector.args);
        }

        public static List<PriceVO> Combine(this List<PriceVO> list1, List<PriceVO> list2)
		{
			// Amounts are summed per item id across both lists. For example, list1 [a:2, b:1] and
			// list2 [a:3] give [a:5, b:1]. The order follows Dictionary enumeration, not the input
			// order.
			Dictionary<string, uint> uintDic = new Dictionary<string, uint>();

			foreach (PriceVO price in list1)
			{
				if (!uintDic.ContainsKey(price.item))
					uintDic.Add(price.item, 0);

				uintDic[price.item] += price.cnt;
			}

			foreach (PriceVO price in list2)
			{
				if (!uintDic.ContainsKey(price.item))
					uintDic.Add(price.item, 0);

				uintDic[price.item] += price.cnt;
			}

			List<PriceVO> resultList = new List<PriceVO>();

			foreach (KeyValuePair<string, uint> item in uintDic)
			{
				// Fresh PriceVO objects are built, so neither input list is changed.
				resultList.Add(new PriceVO(item.Key, item.Value));
			}

			return resultList;
		}

        public static int GetItemCount(this List<PriceVO> list, string itemId)
        {
            int count = 0;

            foreach(PriceVO price in list)
            {
                if(price.item == itemId)
                {
                    // Every entry with the id counts, so duplicates add up: [a:2, b:1, a:4] gives
                    // 6 for "a".
                    count += (int) price.cnt;
                }
            }

            return count;
        }

        public static GameFieldObject GetFirstGameFieldObject(this LibraryItem libraryItem)
        {
            var library = Library.instance;

            // Checks the item's own linked objects first, then follows child_id step by step; a
            // null child_id ends the walk with null.
            while (libraryItem != null)
            {
                Vector<object> objects = libraryItem.linkedObjects;

                foreach (object o in objects.args)
                {
                    GameFieldObject obj = o as GameFieldObject;

                    if (obj == null)
                        continue;

                    return obj;
                }

                libraryItem = libraryItem.child_id == null ? null : library.getItemById(libraryItem.child_id);
            }

            return null;
        }

        public static List<LibraryItem> GetPlantsProducingItem(this IEnumerable<LibraryItem> plants, string libraryItemId)
        {
            List<LibraryItem> producers = new List<LibraryItem>();

            foreach (LibraryItem plant in plants)
            {
                if (plant.growData == null)
                    continue;

                // Plants with no grow data or an empty bonus list are skipped.
                if (plant.growData.bonus == null || plant.growData.bonus.length == 0)
                    continue;

                List<PriceVO> bonus = plant.growData.bonus.args;

                foreach (PriceVO bonusItem in bonus)
                {
                    if (bonusItem.item != libraryItemId)
                        continue;

                    producers.Add(plant);
                    // Break keeps each plant in the result once, even when several bonuses match.
                    break;
                }
            }

            return producers;
        }

        public static List<LibraryItem> GetBuildingsProducingItem(this IEnumerable<LibraryItem> buildings, string libraryItemId)
        {
            List<LibraryItem> producers = new List<LibraryItem>();

            foreach (LibraryItem building in buildings)
            {
                if(building.buildingData == null)
                    continue;

                if(building.buildingData.buildingType != BuildingTypeProd && building.buildingData.buildingType != BuildingTypeCommon)
                    continue;

                if(building.buildingData.recipes == null || building.buildingData.recipes.length == 0)
                    continue;

                List<RecipeVO> recipes = building.buildingData.recipes.args;

                foreach (RecipeVO recipe in recipes)
                {
                    // Only a positive hasProduct result counts as producing the item.
                    if(recipe.hasProduct(libraryItemId) <= 0)
                        continue;

                    producers.Add(building);
                    break;
                }
            }

            return producers;
        }

        public static List<object> GetLinkedObjects(this IEnumerable<LibraryItem> libraryItems)
        {
            List<object> result = new List<object>();

            foreach (LibraryItem item in libraryItems)
            {
                // Linked objects of all items are joined in input order, with duplicates kept.
                result.AddRange(item.linkedObjects.args);
            }

            return result;
        }
    }
}
