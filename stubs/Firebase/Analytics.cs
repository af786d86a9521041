// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics); keeps what it is sent.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    /// <summary>
    /// Events, user properties and the user id are stored in these public fields instead of being
    /// sent to Firebase, as the real class does.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static readonly List<string> Events = new List<string>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
        public static string UserId;
        public static bool CollectionEnabled = true;

        public static void LogEvent(string name)
        {
            if (CollectionEnabled)
            {
                Events.Add(name);
            }
        }

        public static void SetUserProperty(string name, string property)
        {
            UserProperties[name] = property;
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            CollectionEnabled = enabled;
        }
    }
}
