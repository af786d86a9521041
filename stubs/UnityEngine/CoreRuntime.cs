// Stand-in for Unity's runtime services: Time, Input, Screen, Application, PlayerPrefs, Camera and Animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
        public static float unscaledTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        /// <summary>
        /// Follows the unscaled frame clock, so it stays fixed within a frame, unlike Unity's,
        /// which reads the real clock and keeps advancing mid-frame.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void ResetClock()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        private static HashSet<KeyCode> current = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        internal static void BeginFrame()
        {
            current = new HashSet<KeyCode>(held);
        }

        internal static void EndFrame()
        {
            previous = current;
        }

        internal static void ResetInput()
        {
            held.Clear();
            previous.Clear();
            current.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key)
        {
            return current.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return current.Contains(key) && !previous.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !current.Contains(key) && previous.Contains(key);
        }

        /// <summary>
        /// Names are parsed as KeyCode member names, ignoring case, not as Unity's input key names
        /// such as "left shift".
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            return GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 unless assigned, whereas Unity reports the real display through
        /// read-only properties.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static string identifier = "";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool Quitting;

        public static string persistentDataPath
        {
            // Comes from the GAME_DATA_DIR environment variable, else a relative data folder,
            // instead of Unity's per-platform application folder.
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data"); }
        }

        /// <summary>
        /// Only records and logs the address and opens nothing, unlike Unity, which hands it to the
        /// system.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Only sets Quitting, and the program keeps running, whereas Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Quitting = true;
            Debug.Log("Application.Quit");
        }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
            dirty = false;
        }

        private static bool dirty;

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            dirty = true;
        }

        /// <summary>
        /// Changes reach the file only through this call; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            if (dirty)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
                dirty = false;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled); }
        }

        /// <summary>
        /// Always uses orthographic maths and ignores camera rotation, whereas Unity also handles
        /// perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x * pixelsPerUnit + Screen.width / 2f, offset.y * pixelsPerUnit + Screen.height / 2f, offset.z);
        }
    }

    /// <summary>
    /// Plays no animation: triggers and Play only record names, and SetTrigger runs the events
    /// registered with AddEvent after their delays.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, List<KeyValuePair<string, float>>> events = new Dictionary<string, List<KeyValuePair<string, float>>>();

        public void AddEvent(string trigger, string method, float delay = 0f)
        {
            if (!events.ContainsKey(trigger))
            {
                events[trigger] = new List<KeyValuePair<string, float>>();
            }
            events[trigger].Add(new KeyValuePair<string, float>(method, delay));
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (events.TryGetValue(name, out List<KeyValuePair<string, float>> list))
            {
                foreach (KeyValuePair<string, float> e in list)
                {
                    GameObject target = gameObject;
                    Engine.Schedule(e.Value, () =>
                    {
                        if (target && target.activeInHierarchy)
                        {
                            target.SendMessage(e.Key);
                        }
                    });
                }
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool v) && v;
        }

        public void Play(string stateName)
        {
            triggers.Add(stateName);
        }
    }
}
