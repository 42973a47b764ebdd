using com.evvidor.bigfarm.field;
using EcoFarm;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.effects
{
	/// <summary>
	/// Field effects for game events: the stars burst over a building that has just been finished
	/// or over the garage a newly bought vehicle drove into.
	/// </summary>
	public class BigFarmEffects
	{
		private static BigFarmEffects _instance;

		public static BigFarmEffects instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new BigFarmEffects();
				}
				return _instance;
			}
			set { _instance = value; }
		}

		public void onFinishBuilding(GameFieldObject gameFieldObject)
		{
			showStarsOver(gameFieldObject);
		}

		public void onNewVehicleBuyed(GameFieldObject garage)
		{
			showStarsOver(garage);
		}

		/// <summary>
		/// The effect is placed on the object's top in world space, under the object's own
		/// GameObject, so it moves with the field.
		/// </summary>
		private void showStarsOver(GameFieldObject gameFieldObject)
		{
			EffectFactoryItem item = Singleton<EffectFactory>.Instance.FortuneWheelStarsEffect;
			item.transform.SetParent(gameFieldObject.target.transform);
			item.transform.position = IsoMath.ObjectTopCenterWorld(gameFieldObject);
			item.gameObject.SetActive(true);
		}
	}
}
