using System;
using System.Collections.Generic;

namespace flash.net
{
	/// <summary>
	/// Plain request description. The method defaults to GET, and data is sent only when the method
	/// is POST.
	/// </summary>
	public class URLRequest
	{
		private static uint kInvalidParamError = 2004;
		public static string POST = "POST";
		public static string GET = "GET";

		public string url;
		public string digest;
		public string method;
		public string contentType;

		/// <summary>
		/// Initialised empty, so the POST branch in the requestors always has a dictionary to
		/// iterate over.
		/// </summary>
		public Dictionary<string, string> data = new Dictionary<string, string>();
		
		public URLRequest( string url=null)
		{
			this.url = url;
			method = GET;
		}

		/// <summary>
		/// Write-only property with no getter.
		/// </summary>
		public UnityEngine.Array requestHeaders
		{
			set { setRequestHeaders(value) ;}
		}
		
		private void setRequestHeaders ( UnityEngine.Array param1 )
		{
		}

		private bool filterRequestHeaders(object item, int index, UnityEngine.Array array)
		{
			return true;
		}
		
		private bool shouldFilterHTTPHeader( string header )
		{
			return false;
		}
	}
}
