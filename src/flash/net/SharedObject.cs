using UnityEngine;
using flash.events;

namespace flash.net
{
	/// <summary>
	/// Shared-storage object in the Flash API shape, with opcodes routed through invoke.
	/// </summary>
	public class SharedObject : EventDispatcher
	{
		private static uint kConnect = 0;
		
		private static uint kSend 			= 1;
		private static uint kFlush			= 2;
		private static uint kClose			= 3;
		private static uint kGetSize		= 4;
		private static uint kSetFps			= 5;
		private static uint kClear			= 6;
		
		public ObjWP data;
		
		public SharedObject() : base(null)
		{
		}
		
		public static SharedObject getLocal( string param1, string param2 = null, bool param3 = false)
		{
			// Each call returns a fresh instance. Nothing is cached by the name arguments.
			return new SharedObject();
		}
		
		private static uint _defaultObjectEncoding;
		
		public static uint defaultObjectEncoding
		{
			get { return _defaultObjectEncoding; }
			set { _defaultObjectEncoding = value; }
		}
		
		public void connect( NetConnection myConnection, string parametrs = null) 
		{ 
		}
		
		public void close()
		{
			invoke(kClose);
		}
		
		public string flush( int minDiskSpace = 0 )
		{
			// Returns null rather than one of the SharedObjectFlushStatus strings.
			return null;
		}
			
		public uint size 
		{
			// Returns the opcode constant itself, which is 4.
			get { return kGetSize; }
		}
		
		public double fps
		{
			set { invoke(kSetFps, value); }
		}

		public void send( params object[] arguments ) 
		{ 
		}
		
		public void clear()
		{
			invoke(kClear);
		}

		public void setDirty( string param1 )
		{
		}

		public void setProperty( string propertyName, object value = null )
		{            
		}

		private void invoke( uint param1, params object[] rest )
		{
		}

		private void invokeWithArgsArray( uint param1, Array param2 )
		{
		}
	}
}
