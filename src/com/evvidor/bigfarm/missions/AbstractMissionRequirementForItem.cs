using System.Xml;

using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// A requirement about one library item: "value" is an item id for the "ById" types, or a
	/// smart group (with or without the "sg:" prefix) for the "BySG" types. Counting requirements
	/// add to cnt through addProgress when the manager routes a matching game event to them.
	/// </summary>
	public class AbstractMissionRequirementForItem : MissionRequirement
	{
		public string id;
		public string smartGroup;

		public override MissionRequirement parseFromXML(XmlNode node)
		{
			base.parseFromXML(node);
			string value = node.Attributes["value"] != null ? node.Attributes["value"].Value : null;
			if (reqType.EndsWith(ENDING_BY_SG))
			{
				if (value != null && value.StartsWith(MissionObjectGenerator.FILTER_SMARTGROUP_PREFIX))
				{
					value = value.Substring(MissionObjectGenerator.FILTER_SMARTGROUP_PREFIX.Length);
				}
				smartGroup = value;
			}
			else
			{
				id = value;
			}
			return this;
		}

		/// <summary>
		/// True when the item is this requirement's item, or belongs to its smart group (the
		/// group is one of the library item's tags).
		/// </summary>
		public bool isItemSuitable(string itemId)
		{
			if (itemId == null)
			{
				return false;
			}
			if (id != null)
			{
				return id == itemId;
			}
			if (smartGroup == null)
			{
				return false;
			}
			LibraryItem li = Library.instance.getItemById(itemId);
			return li != null && li.tags != null && li.tags.indexOf(smartGroup) >= 0;
		}

		/// <summary>
		/// Adds count to the progress when the item matches and the requirement is still open.
		/// </summary>
		public bool addProgress(string itemId, int count)
		{
			if (count <= 0 || missionComplete || isFulfilled() || !isItemSuitable(itemId))
			{
				return false;
			}
			cnt += (uint)count;
			MissionManager.instance.onRequirementProgress(this, count);
			return true;
		}

		public override string getItemForIcon()
		{
			return id;
		}
	}
}
