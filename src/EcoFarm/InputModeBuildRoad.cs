/*
 * Road-building input mode: it turns pointer positions from screen into world and then isometric
 * coordinates and passes them to the road builder, so drags and taps both lay road.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace EcoFarm
{
	public class InputModeBuildRoad : IInputMode, IPointerClickHandler, IBeginDragHandler, IDragHandler
	{
		private static InputModeBuildRoad _instance;

		public static InputModeBuildRoad Instance
		{
			get
			{
				// Created lazily on first access and reused afterwards, so every caller shares one
				// instance.
				if (_instance == null)
				{
					_instance = new InputModeBuildRoad();
				}
				return _instance;
			}
		}

		public void Started()
		{
		}

		public void Finished()
		{
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
			Vector3 iso = IsoMath.ToIso(pos);

			Game.Facade.RoadBuilder.OnBeginDrag(iso);
		}

		public void OnDrag(PointerEventData eventData)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
			Vector3 iso = IsoMath.ToIso(pos);

			Game.Facade.RoadBuilder.OnDrag(iso);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
			Vector3 iso = IsoMath.ToIso(pos);

			// A tap is sent as a begin-drag followed by a drag at the same point, so a single
			// click is handled like a drag that starts and stays on one spot.
			Game.Facade.RoadBuilder.OnBeginDrag(iso);
			Game.Facade.RoadBuilder.OnDrag(iso);
		}
	}
}
