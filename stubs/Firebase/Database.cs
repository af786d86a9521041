// Stand-in for the Firebase Realtime Database (Firebase.Database): JSON documents by path in database.json in the data folder.
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public const string FileName = "database.json";

        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(""); }
        }

        internal static JsonObject Load()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        }

        internal static void Save(JsonObject root)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), root.ToJsonString());
        }
    }

    public class DatabaseReference
    {
        private readonly string path;

        internal DatabaseReference(string path)
        {
            this.path = path;
        }

        public DatabaseReference Child(string pathString)
        {
            // Keys are not checked for the characters Firebase rejects, such as '.', '#', '$', '['
            // and ']'.
            string child = pathString.Trim('/');
            return new DatabaseReference(path.Length == 0 ? child : path + "/" + child);
        }

        /// <summary>
        /// Rewrites the whole file and completes at once; a null value removes the key, but parents
        /// it empties and empty objects stay stored, where Firebase drops them.
        /// </summary>
        public Task SetRawJsonValueAsync(string jsonValue)
        {
            JsonObject root = FirebaseDatabase.Load();
            string[] parts = path.Split('/');
            if (path.Length == 0)
            {
                root = jsonValue == null ? new JsonObject() : JsonNode.Parse(jsonValue).AsObject();
            }
            else
            {
                JsonObject node = root;
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    if (!(node[parts[i]] is JsonObject next))
                    {
                        next = new JsonObject();
                        node[parts[i]] = next;
                    }
                    node = next;
                }
                JsonNode value = jsonValue == null ? null : JsonNode.Parse(jsonValue);
                if (value == null)
                {
                    node.Remove(parts[parts.Length - 1]);
                }
                else
                {
                    node[parts[parts.Length - 1]] = value;
                }
            }
            FirebaseDatabase.Save(root);
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            JsonNode node = FirebaseDatabase.Load();
            if (path.Length > 0)
            {
                foreach (string part in path.Split('/'))
                {
                    node = node is JsonObject o ? o[part] : null;
                }
            }
            return Task.FromResult(new DataSnapshot(node == null ? null : node.ToJsonString()));
        }
    }

    public class DataSnapshot
    {
        private readonly string json;

        internal DataSnapshot(string json)
        {
            this.json = json;
        }

        public bool Exists
        {
            get { return json != null; }
        }

        public string GetRawJsonValue()
        {
            return json;
        }
    }
}
