using UnityEngine;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// The scene object of the TransportManager, so it can be found in the hierarchy.
	/// </summary>
	public class TransportActivity : MonoBehaviour
	{
		public TransportManager instance;
	}
}
