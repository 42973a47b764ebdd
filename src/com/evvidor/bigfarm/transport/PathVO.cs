using com.evvidor.bigfarm.field;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// One node of a found path: the road tile, where it stood when the path was found (a mover
	/// compares these with the tile's position to see that the road changed) and its neighbours.
	/// </summary>
	public class PathVO
	{
		public PathVO next;
		public PathVO prev;
		public GameFieldObjectRoadData road;
		public int x;
		public int y;

		public PathVO(GameFieldObjectRoadData road)
		{
			this.road = road;
			x = road.gameFieldObject.isoX;
			y = road.gameFieldObject.isoY;
		}
	}
}
