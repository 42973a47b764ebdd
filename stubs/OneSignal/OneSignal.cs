// Stand-in for the OneSignal push SDK (not its code): only the members the game calls. It records nothing;
// IdsAvailable calls back at once with a fixed stand-in id.
using System;
using System.Collections.Generic;

public class OneSignal
{
    public const string StandInUserId = "onesignal-standin-user";

    public enum OSInFocusDisplayOption
    {
        None
    }

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public static UnityBuilder StartInit(string appId, string googleProjectNumber)
    {
        return new UnityBuilder();
    }

    public static void SendTags(Dictionary<string, string> tags)
    {
    }

    public static void IdsAvailable(IdsAvailableCallback callback)
    {
        callback(StandInUserId, null);
    }

    public class UnityBuilder
    {
        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            return this;
        }

        public UnityBuilder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }
}
