using System.Collections.Generic;
using EcoFarm;
using EcoFarm.Field;

namespace com.evvidor.bigfarm.field
{
	/// <summary>
	/// Puts the field's objects into drawing order: an object comes after every object it stands in
	/// front of (IsoMath.IsCloserThan), so nearer objects cover farther ones. Bought land (the Legal
	/// layer, under everything else and drawn in the ground) goes first and orders nothing.
	/// </summary>
	public class IsoSort
	{
		private GameField _field;
		private Dictionary<GameFieldObject, bool> _visited;
		private List<GameFieldObject> _order;
		private List<GameFieldObject> _objects;

		public IsoSort(GameField field)
		{
			_field = field;
		}

		public void render()
		{
			var container = _field.containerObjects;
			_objects = new List<GameFieldObject>();
			foreach (var obj in _field.getAllObjects.args)
			{
				if (obj.parent == container)
				{
					_objects.Add(obj);
				}
			}

			_visited = new Dictionary<GameFieldObject, bool>();
			_order = new List<GameFieldObject>(_objects.Count);
			foreach (var obj in _objects)
			{
				place(obj);
			}

			for (int i = 0; i < _order.Count; i++)
			{
				container.setChildIndex(_order[i], i);
			}

			_visited = null;
			_order = null;
			_objects = null;
		}

		/// <summary>
		/// Depth-first: everything behind the object is placed before it.
		/// </summary>
		private void place(GameFieldObject obj)
		{
			if (_visited.ContainsKey(obj))
			{
				return;
			}
			_visited[obj] = true;

			if (isLand(obj))
			{
				_order.Insert(0, obj);
				return;
			}
			foreach (var other in _objects)
			{
				if (!isLand(other) && obj.IsCloserThan(other))
				{
					place(other);
				}
			}
			_order.Add(obj);
		}

		private bool isLand(GameFieldObject obj)
		{
			return _field.Mask.GetObjectLayer(obj) == GameFieldLayer.Legal;
		}
	}
}
