namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// One NPC line of a mission, shown at the moment its "at" key names.
	/// </summary>
	public class Message
	{
		public const string AT_START = "start";
		public const string AT_FINISH = "finish";
		public const string AT_TIMEOUT = "timeout";
		public const string AT_LAUNCH_TIMEOUT = "launch_timeout";
		public const string AT_ANNOUNCEMENT_START = "announcement_start";

		public string npc;
		public string comix_url;
		public string message;
	}
}
