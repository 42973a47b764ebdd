using UnityEngine;
using flash.events;

namespace flash.net
{	
	/// <summary>
	/// Event-dispatching connection object in the Flash API shape. The k-constants are operation
	/// codes handed to invoke or invokeWithArgsArray, so each must stay unique within this class.
	/// </summary>
	public class NetConnection : EventDispatcher
	{
		private static uint kConnect			= 0;
		
		private static uint kClose 				= 1;
		private static uint kCall 				= 2;
		private static uint kAddHeader			= 3;
		
		private static uint kGetConnectedProxyType	= 4;
		private static uint kGetUsingTLS			= 5;
		private static uint kGetProtocol			= 6;
		private static uint kGetNearID				= 7;
		private static uint kGetFarID				= 8;
		private static uint kGetNearNonce			= 9;
		private static uint kGetFarNonce			= 10;
		
		/// <summary>
		/// Passes null to the EventDispatcher base, the same way every dispatcher in this layer is
		/// built.
		/// </summary>
		public NetConnection() : base(null)
		{
		}
		
		private static uint _defaultObjectEncoding;
		private bool _connected;
		private string _uri;
		private object _client;
		
		public static uint defaultObjectEncoding 
		{
			get { return _defaultObjectEncoding; }
			set { _defaultObjectEncoding = value; }
		}
		
		public bool connected 
		{
			get { return _connected; }
		}
		
		public string uri 
		{
			get { return _uri; }
		}
		
		public void close() 
		{
			// Close goes through the shared opcode path rather than its own logic, so it behaves
			// the same as any other invoke call.
			invoke(kClose);
		}
		
		public void addHeader( string operation, bool mustUnderstand = false, object param = null)
		{
			// Packs the three header arguments in a fixed order (operation, mustUnderstand,
			// param). Whatever reads the array depends on that position order.
			Array a = new Array( new object[] {operation, mustUnderstand, param} );
			invokeWithArgsArray(kAddHeader, a);
		}
		
		public void call(string command, Responder responder, params object[] arguments)
		{
		}
		
		public void connect( string param1, params object[] rest )
		{
		}
		
		public object client
		{
			get { return _client; }
			set { _client = value; }
		}
		
		public uint objectEncoding
		{
			get{ return objectEncoding; }
			set { objectEncoding = value; }
		}
		
		public string proxyType
		{
			get { return proxyType; }
			set { proxyType = value; }
		}
		
		public string connectedProxyType 
		{
			get { return connectedProxyType; }
		}
		
		public bool usingTLS 
		{
			get { return usingTLS; }
		}
		
		public string protocol 
		{
			get { return protocol; }
		}
		
		public uint maxPeerConnections
		{
			get{ return maxPeerConnections; }
			set { maxPeerConnections = value; }
		}
		
		public string nearID 
		{
			get { return nearID; }
		}
		
		public string farID 
		{
			get { return farID; }
		}
		
		public string nearNonce 
		{
			get { return nearNonce; }
		}
		
		public string farNonce
		{
			get { return farNonce; }
		}
		
		public Array unconnectedPeerStreams 
		{
			get { return unconnectedPeerStreams; }
		}
		
		/// <summary>
		/// Single dispatch point for the opcodes declared above. The rest arguments are forwarded
		/// unchanged.
		/// </summary>
		private void invoke( uint param1, params object[] rest)
		{
		}
		
		private void invokeWithArgsArray( uint param1, Array param2)
		{
		}
		
	}
	
}
