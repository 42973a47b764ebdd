/*
 * Keeps a first-in, first-out queue of AdditionalBonusVO entries for one game field object.
 * Bonuses are added at the back and read or removed from the front. On an empty queue,
 * getFirstBonus returns null and removeFirstBonus does nothing.
 */
using com.evvidor.bigfarm.data;
using UnityEngine;

namespace com.evvidor.bigfarm.field
{
public class GameFieldObjectAdditionalBonusData : GameFieldObjectExtension
	{
		public int state;
		private Vector<AdditionalBonusVO> _bonuses;


		public GameFieldObjectAdditionalBonusData (GameFieldObject gameFieldObject) : base(gameFieldObject)
		{
			_bonuses = new Vector<AdditionalBonusVO>();
		}


		public void addBonus (AdditionalBonusVO obj)
		{
			_bonuses.push(obj);
		}


		public void removeFirstBonus ()
		{
			if (_bonuses.length > 0) {
				_bonuses.shift();
			}
		}


		public AdditionalBonusVO getFirstBonus ()
		{
			if (_bonuses.length > 0) {
				return _bonuses.args[0];
			}
			return null;
		}


		public uint getNumOfBonuses ()
		{
			return (uint)_bonuses.length;
		}


		public void destroy ()
		{
			_bonuses = null;
		}
	}
}
