/*
 * Wraps Firebase Analytics so its calls never throw and are ignored until setup succeeds.
 * Initialize starts Firebase's asynchronous dependency check. Only when that check reports
 * Available does the continuation enable collection, set the session timings and raise the shared
 * static _initialized flag. Every LogEvent overload checks that flag first, so events logged
 * before the check completes, or after it fails, are dropped with no queue or retry. Firebase
 * exceptions in setup and in logging are caught and discarded.
 */
using System;
using Firebase;
using Firebase.Analytics;
using UnityEngine;

namespace EcoFarm.Analytics
{
    public class FirebaseAnalytics
    {
        private static bool _initialized;

        public static void Initialize()
        {
            try
            {
                // The continuation runs when the task finishes, so Initialize returns before
                // _initialized can be true.
                Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                    var dependencyStatus = task.Result;
                    if (dependencyStatus == DependencyStatus.Available)
                    {
                        try
                        {
                            Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

                            // Sessions shorter than 10 seconds are not counted, and a session ends
                            // after 30 minutes without activity.
                            Firebase.Analytics.FirebaseAnalytics.SetMinimumSessionDuration(new TimeSpan(0, 0, 10));
                            Firebase.Analytics.FirebaseAnalytics.SetSessionTimeoutDuration(new TimeSpan(0, 30, 0));
                            _initialized = true;
                        }
                        catch (Exception){}
                    }
                    else
                    {
                        // On any status other than Available the flag stays false, so every later
                        // LogEvent call returns at once.
                        Debug.LogErrorFormat("Could not resolve all Firebase dependencies: {0}", dependencyStatus);
                    }
                });
            }
            catch (Exception){}
        }
   
        public static void LogEvent(string name)
        {
            if(!_initialized) return;

            try
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
            }
            catch (Exception){}
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (!_initialized) return;
            
            try
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameters);
            }
            catch (Exception){}
        }
        
        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            if (!_initialized) return;
            
            try
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
            catch (Exception){}
        }
        
        /// <summary>
        /// The double, int, long and string overloads let callers pass the value type directly;
        /// each forwards to the matching Firebase overload.
        /// </summary>
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            if (!_initialized) return;
            
            try
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
            catch (Exception){}
        }
        
        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            if (!_initialized) return;
            
            try
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
            catch (Exception){}        }
        
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            if (!_initialized) return;
            
            try
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
            catch (Exception){}
        }
    }
}
