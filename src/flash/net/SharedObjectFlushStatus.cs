namespace flash.net
{
	/// <summary>
	/// String constants for flush results. Compare them by value, because they are static fields
	/// and not consts.
	/// </summary>
	public class SharedObjectFlushStatus
	{
		public static string FLUSHED = "flushed";
		public static string PENDING = "pending";
	}
}
