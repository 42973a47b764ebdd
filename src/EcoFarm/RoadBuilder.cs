using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using UnityEngine;

namespace EcoFarm
{
	/// <summary>
	/// Lays roads in road-building mode: the cell under the pointer and every cell dragged over get
	/// a road tile, each bought and placed like any shop object. Cells are snapped to the road's
	/// grid, and a fast drag is filled in along x, then y, so the road has no gaps.
	/// </summary>
	public class RoadBuilder
	{
		private const string RoadItemId = "road_2x2";

		private bool _dragging;
		private Vector2Int _lastCell;

		/// <summary>
		/// Forgets the drag in progress (a new game or a restart).
		/// </summary>
		public void Reinitialize()
		{
			_dragging = false;
			_lastCell = Vector2Int.zero;
		}

		public void OnBeginDrag(Vector3 iso)
		{
			var item = RoadItem;
			if (item == null)
			{
				return;
			}
			_lastCell = iso.SnapTo(item.fieldData.Snap);
			_dragging = PlaceRoad(item, _lastCell);
		}

		public void OnDrag(Vector3 iso)
		{
			var item = RoadItem;
			if (item == null || !_dragging)
			{
				return;
			}
			var snap = item.fieldData.Snap;
			var cell = iso.SnapTo(snap);
			while (cell != _lastCell)
			{
				if (cell.x != _lastCell.x)
				{
					_lastCell.x += cell.x > _lastCell.x ? snap.x : -snap.x;
				}
				else
				{
					_lastCell.y += cell.y > _lastCell.y ? snap.y : -snap.y;
				}
				if (!PlaceRoad(item, _lastCell))
				{
					_dragging = false;
					return;
				}
			}
		}

		private static LibraryItem RoadItem
		{
			get
			{
				var objectInHand = GameController.instance.objectInHand;
				if (objectInHand != null && objectInHand.isRoad)
				{
					return objectInHand.libraryItem;
				}
				return Library.instance.getItemById(RoadItemId);
			}
		}

		/// <summary>
		/// A cell that is taken or not bought land gets no road; otherwise the price is paid and the tile
		/// placed as in the shop buy path. False when the player cannot pay (the drag then stops).
		/// </summary>
		private static bool PlaceRoad(LibraryItem item, Vector2Int cell)
		{
			var controller = GameController.instance;
			var road = new GameFieldObject(item);
			road.SetPositionIso(cell);
			if (!controller.field.canPlaceObject(road))
			{
				road.kill();
				return true;
			}
			if (!controller.checkCanBuy(item, true))
			{
				road.kill();
				return false;
			}

			controller.checkCanBuy(item, false, true);
			road.generateObjectId();
			controller.field.addObject(road, false);
			controller.field.sort(true);
			controller.onPlaceObject(road, true);
			controller.onFieldObjectAdded(road);
			return true;
		}
	}
}
