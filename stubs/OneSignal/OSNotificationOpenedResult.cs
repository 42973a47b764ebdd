// Stand-in for the OneSignal push SDK (not its code): only the members the game calls. It records nothing;
// IdsAvailable calls back at once with a fixed stand-in id.
/// <summary>A push the player opened; the stand-in never delivers one.</summary>
public class OSNotificationOpenedResult
{
}
