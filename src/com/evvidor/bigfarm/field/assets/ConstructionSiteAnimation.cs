namespace com.evvidor.bigfarm.field.assets
{
	/// <summary>
	/// Drives a construction site's scaffolding by the building's progress: the share of the build
	/// time that has passed is the share of scaffolding elements shown (the site may have none).
	/// </summary>
	public class ConstructionSiteAnimation
	{
		private GameFieldObjectBuildingData _buildingData;
		private Scaffolding _scaffolding;

		public ConstructionSiteAnimation(GameFieldObjectBuildingData buildingData, Scaffolding scaffolding)
		{
			_buildingData = buildingData;
			_scaffolding = scaffolding;
			update();
		}

		public void update()
		{
			if (_scaffolding == null || _buildingData == null || _buildingData.gameFieldObject == null)
			{
				return;
			}

			double duration = _buildingData.workDuration;
			double progress = duration > 0 ? _buildingData.getElapsedTime() / duration : 1;
			if (progress < 0) progress = 0;
			if (progress > 1) progress = 1;

			_scaffolding.totalElements = (int)(progress * _scaffolding.maxElements);
		}

		public void destroy()
		{
			_buildingData = null;
			_scaffolding = null;
		}
	}
}
