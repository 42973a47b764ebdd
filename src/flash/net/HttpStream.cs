using UnityEngine;
using System.Collections;
namespace flash.net
{
	/// <summary>
	/// Downloads one URL into a URLStream, then destroys its own GameObject.
	/// </summary>
	public class HttpStream : MonoBehaviour
	{
		public URLStream parentStream;
		public string url;
		
		public HttpStream()
		{
		}
		
		public static HttpStream setInstance( URLStream stream, string _url)
		{	
			GameObject gobj = new GameObject();
			gobj.AddComponent<HttpStream>();
			
			HttpStream component 	= gobj.GetComponent<HttpStream>();
			
			component.parentStream 	= stream;
			component.url 			= _url;
			
			return component;
		}
		
		public void load()
		{
			// The coroutine is started by name, so renaming LoadFromWeb breaks this call without a
			// compile error.
			StartCoroutine("LoadFromWeb");
		}
		
		IEnumerator LoadFromWeb()
		{
			WWW webPage = new WWW(url);
			
			// Wait until WWW download is complete.
			yield return webPage;
			
			// The bytes are assigned before the completion call, so the stream's handler can read
			// them. A failed download leaves them null, which the stream reports as "ioError".
			parentStream.bytes = string.IsNullOrEmpty(webPage.error) ? webPage.bytes : null;
			parentStream.httpRequestComplete();
			
			// Destroying the object comes last, because it stops the running coroutine.
			Kill();
		}

		private void Kill()
		{
			Destroy(gameObject);
		}
	}
}
