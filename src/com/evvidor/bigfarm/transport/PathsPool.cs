using System.Collections.Generic;
using com.evvidor.bigfarm.field;
using UnityEngine;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// Road path finding. A request is answered on the next update(): a breadth-first search over
	/// the drivable links (nw, ne, se, sw) of the road tiles, never leaving a tile in its
	/// forbidden direction (the one-way main-road lanes). Found routes are kept until reset(),
	/// which the TransportManager calls whenever a road changes. The answer is a fresh chain of
	/// nodes, at most maxPathLength long: its first nodes, or with fromFinish its last ones (an
	/// arriving vehicle comes into view that many tiles before its garage). No route answers null.
	/// </summary>
	public class PathsPool
	{
		public delegate void pathVOCallback(Vector<PathVO> path);

		private class Request
		{
			public GameFieldObjectRoadData start;
			public GameFieldObjectRoadData finish;
			public pathVOCallback callback;
			public int maxPathLength;
			public bool fromFinish;
		}

		private List<Request> _requests = new List<Request>();
		private Dictionary<KeyValuePair<GameFieldObjectRoadData, GameFieldObjectRoadData>, List<GameFieldObjectRoadData>> _routes =
			new Dictionary<KeyValuePair<GameFieldObjectRoadData, GameFieldObjectRoadData>, List<GameFieldObjectRoadData>>();

		public PathsPool()
		{
		}

		public void findPath(GameField gameField, GameFieldObject startRoad, GameFieldObject finishRoad, pathVOCallback callback, int maxPathLength, bool fromFinish)
		{
			Request request = new Request();
			request.start = startRoad.roadData;
			request.finish = finishRoad.roadData;
			request.callback = callback;
			request.maxPathLength = maxPathLength;
			request.fromFinish = fromFinish;
			_requests.Add(request);
		}

		/// <summary>
		/// Answers every waiting request; a callback may ask again, which is answered next time.
		/// </summary>
		public void update()
		{
			if (_requests.Count == 0)
			{
				return;
			}
			List<Request> requests = _requests;
			_requests = new List<Request>();
			foreach (Request request in requests)
			{
				request.callback(makePath(getRoute(request.start, request.finish), request.maxPathLength, request.fromFinish));
			}
		}

		public void reset()
		{
			_routes.Clear();
		}

		private List<GameFieldObjectRoadData> getRoute(GameFieldObjectRoadData start, GameFieldObjectRoadData finish)
		{
			KeyValuePair<GameFieldObjectRoadData, GameFieldObjectRoadData> key = new KeyValuePair<GameFieldObjectRoadData, GameFieldObjectRoadData>(start, finish);
			List<GameFieldObjectRoadData> route;
			if (!_routes.TryGetValue(key, out route))
			{
				route = search(start, finish);
				_routes[key] = route;
			}
			return route;
		}

		private static List<GameFieldObjectRoadData> search(GameFieldObjectRoadData start, GameFieldObjectRoadData finish)
		{
			Dictionary<GameFieldObjectRoadData, GameFieldObjectRoadData> cameFrom = new Dictionary<GameFieldObjectRoadData, GameFieldObjectRoadData>();
			Queue<GameFieldObjectRoadData> open = new Queue<GameFieldObjectRoadData>();
			cameFrom[start] = null;
			open.Enqueue(start);
			while (open.Count > 0)
			{
				GameFieldObjectRoadData road = open.Dequeue();
				if (road == finish)
				{
					List<GameFieldObjectRoadData> route = new List<GameFieldObjectRoadData>();
					for (GameFieldObjectRoadData node = finish; node != null; node = cameFrom[node])
					{
						route.Add(node);
					}
					route.Reverse();
					return route;
				}
				visit(road, road.nw, Direction.NW, cameFrom, open);
				visit(road, road.ne, Direction.NE, cameFrom, open);
				visit(road, road.se, Direction.SE, cameFrom, open);
				visit(road, road.sw, Direction.SW, cameFrom, open);
			}
			return null;
		}

		private static void visit(GameFieldObjectRoadData from, GameFieldObjectRoadData to, int direction,
			Dictionary<GameFieldObjectRoadData, GameFieldObjectRoadData> cameFrom, Queue<GameFieldObjectRoadData> open)
		{
			if (to == null || to.gameFieldObject == null || from.forbiddenDirection == direction || cameFrom.ContainsKey(to))
			{
				return;
			}
			cameFrom[to] = from;
			open.Enqueue(to);
		}

		private static Vector<PathVO> makePath(List<GameFieldObjectRoadData> route, int maxPathLength, bool fromFinish)
		{
			if (route == null)
			{
				return null;
			}
			int count = Mathf.Max(1, Mathf.Min(route.Count, maxPathLength));
			int first = fromFinish ? route.Count - count : 0;
			Vector<PathVO> path = new Vector<PathVO>();
			PathVO prev = null;
			for (int i = first; i < first + count; i++)
			{
				PathVO node = new PathVO(route[i]);
				node.prev = prev;
				if (prev != null)
				{
					prev.next = node;
				}
				path.push(node);
				prev = node;
			}
			return path;
		}
	}
}
