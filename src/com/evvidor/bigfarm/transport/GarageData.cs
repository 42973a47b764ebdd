using UnityEngine;
using com.evvidor.bigfarm.field;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// The sea lane of one seaport: its hidden road tiles, the dock tile and the far end.
	/// </summary>
	public class GarageData
	{
		public GameFieldObject garage;
		public Vector<GameFieldObject> seaRoads;
		public GameFieldObject seaRoadNearGarage;
		public GameFieldObject seaRoadAway;
	}
}
