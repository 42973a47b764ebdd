using UnityEngine;

namespace flash.net
{
	/// <summary>
	/// Holds result and status callbacks for call. The status callback is optional.
	/// </summary>
	public class Responder
	{
		public Responder(Function result, Function status = null)
		{
			ctor(result, status);
		}
		
		private void ctor( Function param1, Function param2)
		{
		}
	}	
}
