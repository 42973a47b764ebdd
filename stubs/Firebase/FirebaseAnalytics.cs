// Stand-in for the Firebase SDK (not its code): only the members the game calls. Dependencies are always
// available; analytics records and sends nothing.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string EventTutorialComplete = "tutorial_complete";

        /// <summary>
        /// The flag is ignored here and every LogEvent stays a no-op, whereas Firebase turns its
        /// event collection off or on by it.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }

        public static void SetMinimumSessionDuration(TimeSpan duration)
        {
        }

        public static void SetSessionTimeoutDuration(TimeSpan duration)
        {
        }

        public static void LogEvent(string name)
        {
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
        }
    }
}
