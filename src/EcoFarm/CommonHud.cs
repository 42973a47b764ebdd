/*
 * Passes game initialization on to the collection tray, which is set in the inspector.
 */
using UnityEngine;

namespace EcoFarm
{
	public class CommonHud : MonoBehaviour 
	{
        [SerializeField]
        public CollectionTray CollectionTray;
	
		public void OnGameInitialized()
		{
			CollectionTray.Initialize();
		}
	}
}
