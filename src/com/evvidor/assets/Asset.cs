/*
 * Base for a loadable resource named by a URL. It carries a load state code, an error count, and
 * helpers that dispatch the AssetEvent loaded and error events. Only the constructor sets the
 * state and the count in this class; both are public for other code to update.
 */
using System;

using flash.events;

using Object = System.Object;
using Boolean = System.Boolean;

namespace com.evvidor.assets
{
	public class Asset: EventDispatcher
	{
		public static int STATE_NOT_LOADED = 0;
		public static int STATE_LOADING = 1;
		public static int STATE_LOADED = 2;
		public static int STATE_IO_ERROR = 3;
		public static int STATE_PAUSE = 4;
		
		
		protected String _url;
		private int _state;
		
		public int errorsCount;
		
		public Asset(String url):base()
		{
			_url = url;
			_state = STATE_NOT_LOADED;
			errorsCount = 0;
		}
		
		public String url
		{
			get{return _url;}
		}
		
		public int state
		{
			get {return _state;}
			set {_state = value;}
		}
		
		public void fireAssetLoadedEvent()
		{
			dispatchEvent(new AssetEvent(AssetEvent.ASSET_LOADED));
		}
		
		public void fireAssetLoadErrorEvent()
		{
			dispatchEvent(new AssetEvent(AssetEvent.ASSET_LOAD_ERROR));
		}
		
	}
	
}
