using System.Collections.Generic;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.transport
{
	/// <summary>
	/// Orders trips smallest first: by cargo count, then by time, then by fuel.
	/// </summary>
	public class TransportComaprer : IComparer<TripVO>
	{
		public int Compare(TripVO a, TripVO b)
		{
			int result = a.cnt.CompareTo(b.cnt);
			if (result == 0)
			{
				result = a.time.CompareTo(b.time);
			}
			if (result == 0)
			{
				result = a.fuel.CompareTo(b.fuel);
			}
			return result;
		}
	}
}
