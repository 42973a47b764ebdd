using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

namespace flash.net{
	/// <summary>
	/// Per-request loader component built on UniRx. Each request gets its own GameObject, which is
	/// destroyed when the stream finishes.
	/// </summary>
	public class UnityRequestor : MonoBehaviour {

		private URLLoader owner;

		private static GameObject gobj;
		private bool isPost;
		private Dictionary<string, string> vars = new Dictionary<string, string> ();

		private string url = string.Empty;

		private GameObject gameObj;


		public UnityRequestor ()
		{
		}

		public static UnityRequestor create (URLLoader loader, URLRequest request)
		{

			// The static field is overwritten on every create. The component keeps its own
			// gameObj, so teardown never targets another request's object.
			gobj = new GameObject ();

			UnityRequestor component = gobj.AddComponent<UnityRequestor> ();

			component.gameObj = gobj;

			component.owner = loader;

			// Form fields are taken only for POST. A GET request ignores request.data.
			if (request.method == URLRequest.POST)
			{
				component.isPost = true;
				component.vars = request.data;
			}

			component.url = request.url;

			return component;

		}



		public void load()
		{
			// A null URL reports failure at once with a null response, which URLLoader turns into
			// an IO error.
			if (url == null)
			{
				owner.unityRequestComplete (null);
				return;
			}

			Action<WWW> onNext = OnWWWComplete;
			Action<Exception> onError = OnWWWError;
			Action onFinish = OnWWWFinish;

			// onNext delivers the result before onFinish destroys the GameObject, so the owner
			// callback runs while this component still exists.
			var disposable = Observer.Create<WWW>(onNext, onError, onFinish);
			if (isPost)
			{

				var postData = new WWWForm ();
				foreach (var f in vars)
				{
					postData.AddField( f.Key, f.Value );
				}

				ObservableWWW.PostWWW(url, postData)
					.Subscribe(disposable);
			}
			else
			{
				ObservableWWW.GetWWW(url)
					.Subscribe(disposable);
			}

		}

		void OnWWWFinish ()
		{
			Destroy (gameObj);
		}

		void OnWWWError (Exception ex)
		{
			// Passing null routes the failure to URLLoader's IO_ERROR branch.
			owner.unityRequestComplete (null);
			Debug.Log ( "Error loading url " + url + ": " + ex.Message);
		}

		void OnWWWComplete (WWW response)
		{
			owner.unityRequestComplete (response);
			Debug.Log ( "Finished load url " + url);
		}

	}

}
