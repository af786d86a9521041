// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): serves remote_config.json from the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public struct ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }
        public DateTime FetchTime { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        public const string FileName = "remote_config.json";

        private static Dictionary<string, string> fetched;
        private static Dictionary<string, string> active = new Dictionary<string, string>();
        private static ConfigInfo info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static ConfigInfo Info
        {
            get { return info; }
        }

        public static Task FetchAsync()
        {
            return FetchAsync(TimeSpan.Zero);
        }

        /// <summary>
        /// Ignores cacheExpiration and rereads the file on every call, where Firebase reuses a
        /// fetch younger than it; the overload without arguments passes zero, not Firebase's
        /// default of twelve hours.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path))
            {
                info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Failure, FetchTime = info.FetchTime };
                return Task.FromException(new FirebaseException("Remote config fetch failed: " + path + " not found"));
            }
            var values = new Dictionary<string, string>();
            foreach (var pair in JsonNode.Parse(File.ReadAllText(path)).AsObject())
            {
                values[pair.Key] = pair.Value == null ? "" : pair.Value.ToString();
            }
            fetched = values;
            info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success, FetchTime = DateTime.UtcNow };
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            if (fetched == null)
            {
                return false;
            }
            active = fetched;
            fetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            string value;
            return new ConfigValue { StringValue = active.TryGetValue(key, out value) ? value : "" };
        }
    }
}
