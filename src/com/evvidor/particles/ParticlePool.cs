namespace com.evvidor.particles
{
	/// <summary>
	/// The shared pool of particle effects; a new session drops it (instance = null) and the next use
	/// starts a fresh one.
	/// </summary>
	public class ParticlePool
	{
		private static ParticlePool _instance;

		public static ParticlePool instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ParticlePool();
				}
				return _instance;
			}
			set { _instance = value; }
		}
	}
}
