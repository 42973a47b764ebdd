using flash.events;

namespace flash.net
{
	/// <summary>
	/// Option bag for play2. Its fields are public and meant to be set directly.
	/// </summary>
	public class NetStreamPlayOptions : EventDispatcher
	{
		public string streamName;
		
		public string oldStreamName; 
		
		public double start;
		
		public double len;

		public double offset;
		
		public string transition;
		
		public NetStreamPlayOptions() : base(null)
		{
			// The constructor sets these defaults explicitly rather than leaving them at 0.
			start = -2;
			len = -1;
			offset = -1;
		}
	}
}
