using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace flash.net{
	/// <summary>
	/// Coroutine-based variant of UnityRequestor. It reports through the same owner callback and
	/// destroys its own GameObject afterwards.
	/// </summary>
	public class UnityRequestor2 : MonoBehaviour {

		private URLLoader owner;

		private bool isPost;
		private Dictionary<string, string> vars = new Dictionary<string, string> ();

		private string url = string.Empty;


		public UnityRequestor2 ()
		{
		}

		public static UnityRequestor2 create (URLLoader loader, URLRequest request)
		{

			GameObject gobj = new GameObject ();
			gobj.AddComponent<UnityRequestor2> ();

			UnityRequestor2 component = gobj.GetComponent<UnityRequestor2> ();

			component.owner = loader;

			if (request.method == URLRequest.POST)
			{
				component.isPost = true;
				component.vars = request.data;
			}

			component.url = request.url;

			return component;

		}

		/// <summary>
		/// Overwrites any existing value for the key. It only matters for POST, because GET never
		/// reads vars.
		/// </summary>
		public void addVar (string key, string value)
		{
			vars [key] = value;
		}

		public void load(){
			if (url == null) {
				owner.unityRequestComplete (null);
				return;
			}

			WWW sendRequest = null;

			if (isPost) {
				var postData = new WWWForm ();
				foreach (var f in vars) {
					postData.AddField( f.Key, f.Value );
				}

				sendRequest = new WWW(url, postData);
			} else {
				sendRequest = new WWW(url);
			}

			StartCoroutine(WaitForRequest(sendRequest));

		}

		private IEnumerator WaitForRequest (WWW www)
		{
			yield return www;

			owner.unityRequestComplete (www);

			// Destroying the object comes after the callback, because destroying it stops this
			// coroutine.
			kill();
		}

		private void kill()
		{
			Destroy (gameObject);
		}

	}
}
