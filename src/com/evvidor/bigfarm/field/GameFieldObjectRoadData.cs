using com.evvidor.bigfarm.transport;
using UnityEngine;

namespace com.evvidor.bigfarm.field
{
	/// <summary>
	/// Road extension of a field object: links to the neighbouring road tiles (set by the transport
	/// manager), the road segment it belongs to and the vehicle standing on it. nw, ne, se and sw
	/// are the tiles a vehicle can drive to; nn, ss, ee and ww are the diagonal ones.
	/// </summary>
	public class GameFieldObjectRoadData : GameFieldObjectExtension
	{
		public GameFieldObjectRoadData nw, ne, se, sw;
		public GameFieldObjectRoadData nn, ss, ee, ww;

		public RoadSegmentVO segment;
		public VehicleVO vehicle;
		public bool canNotDelete;
		public int forbiddenDirection = Direction.UNDEFINED;

		public GameFieldObjectRoadData(GameFieldObject gameFieldObject) : base(gameFieldObject)
		{
			updateRoadsAround(false);
		}

		public bool isContainVehicle()
		{
			return vehicle != null;
		}

		public void addVehicleOnRoad(VehicleVO value)
		{
			vehicle = value;
			if (value != null)
			{
				value.road = this;
			}
		}

		public void removeVehicleFromRoad(VehicleVO value)
		{
			if (vehicle == value)
			{
				vehicle = null;
			}
			if (value != null && value.road == this)
			{
				value.road = null;
			}
		}

		public void addVehicleSpriteToFieldObject(VehicleSprite vehicleSprite)
		{
			if (gameFieldObject != null && vehicleSprite != null)
			{
				gameFieldObject.addChild(vehicleSprite);
			}
		}

		/// <summary>
		/// The distinct segments of the drivable neighbours; empty when no neighbour has one yet.
		/// </summary>
		public Array getConnectedSegments()
		{
			var result = new Array();
			foreach (var road in new[] { nw, ne, se, sw })
			{
				if (road != null && road.segment != null && result.indexOf(road.segment) < 0)
				{
					result.push(road.segment);
				}
			}
			return result;
		}

		/// <summary>
		/// A tile with one drivable neighbour or none.
		/// </summary>
		public bool isDeadEnd()
		{
			int links = 0;
			if (nw != null) links++;
			if (ne != null) links++;
			if (se != null) links++;
			if (sw != null) links++;
			return links <= 1;
		}

		/// <summary>
		/// Picks the road picture from the drivable links, with the shapes of the item's connectable
		/// data (the plain url without one); recursive also redraws the linked tiles.
		/// </summary>
		public void updateRoadsAround(bool recursive)
		{
			var target = gameFieldObject;
			if (target == null)
			{
				return;
			}

			var cr = target.libraryItem.connectableData;
			string url = target.libraryItem.url;
			if (cr != null)
			{
				bool a = nw != null, b = ne != null, c = se != null, d = sw != null;
				if (a && b && c && d) url = cr.url_center;
				else if (a && !b && c && !d) url = cr.url_v;
				else if (!a && b && !c && d) url = cr.url_h;
				else if (!a && b && !c && !d) url = cr.url_impasse_left;
				else if (!a && !b && c && !d) url = cr.url_impasse_top;
				else if (!a && !b && !c && d) url = cr.url_impasse_right;
				else if (a && !b && !c && !d) url = cr.url_impasse_bottom;
				else if (!a && b && c && !d) url = cr.url_corner_left;
				else if (!a && !b && c && d) url = cr.url_corner_top;
				else if (a && !b && !c && d) url = cr.url_corner_right;
				else if (a && b && !c && !d) url = cr.url_corner_bottom;
				else if (!a && b && c && d) url = cr.url_straight_top;
				else if (a && b && !c && d) url = cr.url_straight_bottom;
				else if (a && b && c && !d) url = cr.url_straight_left;
				else if (a && !b && c && d) url = cr.url_straight_right;
				else url = null;

				if (url == null)
				{
					url = cr.url_single != null ? cr.url_single : cr.url_center != null ? cr.url_center : target.libraryItem.url;
				}
			}
			target.setCustomAssetURL(url);

			if (recursive)
			{
				if (nw != null) nw.updateRoadsAround(false);
				if (ne != null) ne.updateRoadsAround(false);
				if (se != null) se.updateRoadsAround(false);
				if (sw != null) sw.updateRoadsAround(false);
			}
		}

		public override void kill()
		{
			nw = ne = se = sw = null;
			nn = ss = ee = ww = null;
			segment = null;
			vehicle = null;
			base.kill();
		}
	}
}
