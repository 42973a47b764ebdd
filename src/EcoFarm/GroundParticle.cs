/*
 * Holds a ground piece's prefab index, height and grid position; RowIndex reads the position's x
 * and ColumnIndex reads its y.
 */
using com.evvidor.bigfarm.@field;
using UnityEngine;

namespace EcoFarm
{
	public class GroundParticle : MonoBehaviour
	{
		int _prefabIndex;

		[SerializeField]
		public int height = 1;

		Vector2Int _groundPosition;

		public int PrefabIndex
		{
			get { return _prefabIndex; }
			set { _prefabIndex = value; }
		}

		public void SetPositionOnGround(Vector2Int value)
		{
			_groundPosition = value;
		}

		public int ColumnIndex
		{
			get {
				return _groundPosition.y;
			}
		}

		public int RowIndex
		{
			get
			{
				return _groundPosition.x;
			}
		}
   	}
}
