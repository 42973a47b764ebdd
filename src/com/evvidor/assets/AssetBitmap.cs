/*
 * Asset subclass that carries a BitmapData beside its URL and load state.
 */
using System;

using flash.events;
using flash.utils;
using flash.display;

using Object = System.Object;
using Boolean = System.Boolean;

namespace com.evvidor.assets
{
	public class AssetBitmap:Asset
	{
		
		private BitmapData _bitmapData;
		
		public AssetBitmap(String url):base(url){}
		
		public BitmapData bitmapData{
			set { _bitmapData = value;}
			get { return _bitmapData;}
		}
		
	}
	
}
