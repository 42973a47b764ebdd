using com.evvidor.bigfarm.field;
using flash.display;
using UnityEngine;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// A connected piece of road: the tiles a vehicle can reach from one another.
	/// </summary>
	public class RoadSegmentVO
	{
		public Vector<GameFieldObject> roads = new Vector<GameFieldObject>();
		private bool _highlighted;

		public RoadSegmentVO()
		{
		}

		public void addRoad(GameFieldObject road)
		{
			if (roads.indexOf(road) < 0)
			{
				roads.push(road);
			}
			road.roadData.segment = this;
			if (_highlighted)
			{
				road.filter = DisplayObject.FILTER_SELECTED_OBJECT;
			}
		}

		public void removeRoad(GameFieldObject road)
		{
			int index = roads.indexOf(road);
			if (index >= 0)
			{
				roads.splice(index, 1);
			}
			if (road.roadData != null && road.roadData.segment == this)
			{
				road.roadData.segment = null;
			}
		}

		/// <summary>
		/// Takes every tile of another segment into this one; the other is left empty.
		/// </summary>
		public void join(RoadSegmentVO other)
		{
			if (other == this)
			{
				return;
			}
			while (other.roads.length > 0)
			{
				addRoad(other.roads.shift());
			}
		}

		public int length
		{
			get { return roads.length; }
		}

		public bool highlighted
		{
			get { return _highlighted; }
			set
			{
				_highlighted = value;
				foreach (GameFieldObject road in roads.args)
				{
					road.filter = value ? DisplayObject.FILTER_SELECTED_OBJECT : DisplayObject.CLEAR_FILTERS;
				}
			}
		}
	}
}
