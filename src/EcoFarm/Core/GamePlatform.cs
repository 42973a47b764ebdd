/*
 * Holds platform name constants; AsString returns the Android value whatever device the code runs
 * on.
 */
namespace EcoFarm.Core
{
	public class GamePlatform
	{
		public const string PlatformIOS = "ios";
		public const string PlatformAndroid = "android";
		public const string PlatformCanvas = "canvas";
		public const string PlatformUnknown = "unknown";

		public static string AsString()
		{
			return PlatformAndroid;
		}
	}
}
