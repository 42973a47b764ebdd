/*
 * Names the asset loading event types; Asset dispatches the loaded and error types through its
 * fire helpers.
 */
using System;

using flash.events;

using Object = System.Object;
using Boolean = System.Boolean;

namespace com.evvidor.assets
{
	public class AssetEvent: FEvent
	{
		public static String ASSET_LOADING = "assetLoading";
		public static String ASSET_LOADED = "assetLoaded";
		public static String ASSET_LOAD_ERROR = "assetLoadError";
		
		public AssetEvent(String type, Boolean bubbles=false, Boolean cancelable=false):base(type, bubbles, cancelable){}
	}
	
}
