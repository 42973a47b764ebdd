/*
 * Asset subclass that holds a Unity prefab GameObject.
 */
using System;

using UnityEngine;

using flash.events;
using flash.utils;

using Object = System.Object;
using Boolean = System.Boolean;
using System.IO;

namespace com.evvidor.assets
{
	public class AssetPrefab : Asset
	{

		public GameObject prefab;
		
		public AssetPrefab(string url):base(url)
		{
			// Stores the URL without its extension, so "ui/button.prefab" becomes "ui/button".
			_url = Path.ChangeExtension(url, null);
			prefab = null;
		}
		
	}
	
}
