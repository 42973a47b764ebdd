using System.Collections.Generic;
using com.evvidor.bigfarm.field;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// After a tile leaves a segment, splits what is left into the pieces still joined by road: the
	/// piece of the first tile stays in the segment, every other piece becomes a new segment in
	/// TransportManager.roadSegments.
	/// </summary>
	public class SegmentRebuilder
	{
		private RoadSegmentVO _segment;

		public SegmentRebuilder(RoadSegmentVO segment)
		{
			_segment = segment;
		}

		public void start()
		{
			if (_segment == null || _segment.length == 0)
			{
				return;
			}
			List<GameFieldObject> rest = new List<GameFieldObject>(_segment.roads.args);
			HashSet<GameFieldObjectRoadData> reached = collect(rest[0].roadData);
			foreach (GameFieldObject road in rest)
			{
				if (reached.Contains(road.roadData) || road.roadData.segment != _segment)
				{
					continue;
				}
				RoadSegmentVO piece = new RoadSegmentVO();
				foreach (GameFieldObjectRoadData roadData in collect(road.roadData))
				{
					_segment.removeRoad(roadData.gameFieldObject);
					piece.addRoad(roadData.gameFieldObject);
				}
				TransportManager.instance.roadSegments.push(piece);
			}
		}

		/// <summary>
		/// The tiles of this segment reachable from one tile over the drivable links.
		/// </summary>
		private HashSet<GameFieldObjectRoadData> collect(GameFieldObjectRoadData first)
		{
			HashSet<GameFieldObjectRoadData> reached = new HashSet<GameFieldObjectRoadData>();
			Stack<GameFieldObjectRoadData> open = new Stack<GameFieldObjectRoadData>();
			reached.Add(first);
			open.Push(first);
			while (open.Count > 0)
			{
				GameFieldObjectRoadData road = open.Pop();
				foreach (GameFieldObjectRoadData next in new[] { road.nw, road.ne, road.se, road.sw })
				{
					if (next != null && next.segment == _segment && reached.Add(next))
					{
						open.Push(next);
					}
				}
			}
			return reached;
		}

		public void kill()
		{
			_segment = null;
		}
	}
}
