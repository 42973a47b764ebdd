/*
 * Parses a list of item ids from XML, checks each against the library, then tracks a count of
 * matching items. parseFromXML must run first so _ids is set. Update sums the counts of listed
 * ids, or of all items when _ids is null, and stores the total in cnt. It also picks a random
 * matching id for the mission payload and reports whether this call crossed cntNeeded.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using com.evvidor.bigfarm.library;
using com.evvidor.utils;

namespace com.evvidor.bigfarm.missions 
{
	public class MissionRequirementNeedFinishBuildingItem : MissionRequirement
	{
		public const string TYPE_NEED_FINISH_BUILDING_ITEM_BY_IDS = "needFinishBuildingItemByIds";
		
		private List<String> _ids;
		
		override public MissionRequirement parseFromXML( XmlNode node )
		{
			base.parseFromXML(node);
			String endAttr = node.Attributes["type"].Value;
			if (Utils.stringEndsWith(endAttr, ENDING_BY_IDS))
			{
				String value = node.Attributes["value"].Value;
				if (value != null)
				{
					// Either '|' or ',' separates ids, so "a|b,c" yields three ids.
					string[] words = value.Replace('|', ',').Split(',');
					List<String> tmp = new List<String>();
					foreach (String s in words)
					{
						if (Library.instance.getItemById(s) == null)
						{
							throw new Error("Item not found in library '" + s + "'", 0);
						}
						tmp.Add(s);
					}
					this._ids = tmp.Count > 0 ? tmp : null;
				}
			}
			else
				throw new Error("Unknown requirement ending " + endAttr, 0);
			return this;
		}

		public bool Update( Dictionary<String, long> items )
        {
			long prevVal = this.cnt;
			long newVal = 0;
			List<String> allowedItemIds = new List<String>();
			foreach (KeyValuePair<String, long> kvp in items)
			{
				String itemId = kvp.Key;
				long cnt = kvp.Value;

				if( this._ids != null && this._ids.IndexOf( itemId ) == -1 )
                {
					continue;
                }

				newVal += cnt;
				allowedItemIds.Add(itemId);
			}

			if ( allowedItemIds.Count > 0 )
            {
				this.mission.payload = "bonus=" + allowedItemIds[UnityEngine.Random.Range(0, allowedItemIds.Count)];
			}

			this.cnt = (uint) newVal;
			// True only on the call that crosses the threshold: with cntNeeded 5, going from 3 to
			// 6 returns true, and a later 6 to 7 returns false.
			return (prevVal < cntNeeded) && (newVal >= cntNeeded);
		}
	}
}
