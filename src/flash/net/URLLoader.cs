using UnityEngine;
using flash.events;
using com.evvidor.bigfarm.gui;

namespace flash.net{

	/// <summary>
	/// Loads text or a texture. It dispatches COMPLETE on success and IO_ERROR on a null or failed
	/// response.
	/// </summary>
	public class URLLoader : EventDispatcher 
	{

		public static string TEXT = "text";
		public static string TEXTURE = "texture";

		public string dataFormat = TEXT;

		public object data; // string or texture

		public int bytesTotal;
		public Texture2D textureData;


		public URLLoader () : base(null)
		{
		}

		// main function called in all code for start loading data
		public virtual void load( URLRequest request = null, bool localLoad = false )
		{

		
			// The request must not be null, because create reads its method and url.
			UnityRequestor unity = UnityRequestor.create (this, request); 


			unity.load();


		}


		
		public void unityRequestComplete( WWW response)
		{
			
			// An error response dispatches only IO_ERROR. data, textureData and bytesTotal keep
			// their previous values.
			if (response == null || response.error != null) {
				UnityEngine.Debug.LogError ("server response is null or error");
				dispatchEvent (new IOErrorEvent (IOErrorEvent.IO_ERROR, false, false, string.Empty, 0));
				return;
			}

			if (dataFormat == TEXT) {
				data = response.text;

				// Any text response can trigger the reset popup, either by this JSON fragment or
				// by the global flag.
				if( response.text.Contains("forced_update\":true") || main.forcedUpdate ) {
					BigFarmGUI.instance.openResetPopUp ();
				}
			} 
			else if (dataFormat == TEXTURE) {
				// The 16x16 size is only a starting size, because LoadImageIntoTexture resizes the
				// texture to the downloaded image.
				textureData = new Texture2D (16, 16);
				response.LoadImageIntoTexture (textureData);
			}

			// Set for both formats before COMPLETE fires, so listeners can read it.
			bytesTotal = response.size;

			var ev = new FEvent (FEvent.COMPLETE, false, false);
			dispatchEvent (ev);
		}



		public void close()
		{
			
		}

	}
}
