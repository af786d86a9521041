// Stand-in for Unity's scene management: scenes are built by host-registered builders, by build index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        private readonly int handle;

        internal Scene(int handle)
        {
            this.handle = handle;
        }

        internal int Handle
        {
            get { return handle; }
        }

        public int buildIndex
        {
            get { return SceneManager.Info(handle)?.index ?? -1; }
        }

        public string name
        {
            get { return SceneManager.Info(handle)?.name; }
        }

        public bool isLoaded
        {
            get { return SceneManager.Info(handle)?.loaded ?? false; }
        }

        public bool IsValid()
        {
            return SceneManager.Info(handle) != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.Roots(handle);
        }
    }

    /// <summary>
    /// Scenes come from builders registered through RegisterScene, not from built scene files.
    /// </summary>
    public static class SceneManager
    {
        internal class SceneInfo
        {
            public int handle;
            public int index;
            public string name;
            public bool loaded;
            public AsyncOperation operation;
            public LoadSceneMode mode;
        }

        private static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<SceneInfo> scenes = new List<SceneInfo>();
        private static int nextHandle = 1;
        internal static int activeHandle;

        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            builders[buildIndex] = new KeyValuePair<string, Action>(name, builder);
        }

        internal static void ResetScenes()
        {
            scenes.Clear();
            activeHandle = 0;
        }

        internal static SceneInfo Info(int handle)
        {
            return scenes.FirstOrDefault(s => s.handle == handle);
        }

        public static int sceneCount
        {
            get { return scenes.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(scenes[index].handle);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeHandle);
        }

        /// <summary>
        /// Always returns true and accepts any scene, whereas Unity returns false for a scene that
        /// is not loaded.
        /// </summary>
        public static bool SetActiveScene(Scene scene)
        {
            activeHandle = scene.Handle;
            return true;
        }

        public static void LoadScene(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(buildIndex, mode);
        }

        public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An unregistered build index throws here, where Unity logs an error instead.
            SceneInfo info = new SceneInfo { handle = nextHandle++, index = buildIndex, name = builders[buildIndex].Key, mode = mode, operation = new AsyncOperation { progress = 0.9f } };
            scenes.Add(info);
            return info.operation;
        }

        internal static void ProcessLoads()
        {
            foreach (SceneInfo info in scenes.Where(s => !s.loaded && s.operation.allowSceneActivation).ToArray())
            {
                if (info.mode == LoadSceneMode.Single)
                {
                    foreach (SceneInfo old in scenes.Where(s => s != info && s.loaded).ToArray())
                    {
                        foreach (GameObject root in Engine.Roots(old.handle))
                        {
                            Engine.DestroyNow(root);
                        }
                        scenes.Remove(old);
                    }
                }
                Engine.BeginBuild(info.handle);
                builders[info.index].Value();
                info.loaded = true;
                Debug.Log("Loaded scene " + info.index + " (" + info.name + ")");
                if (info.mode == LoadSceneMode.Single || activeHandle == 0)
                {
                    activeHandle = info.handle;
                }
                Engine.EndBuild();
                info.operation.progress = 1f;
                info.operation.isDone = true;
            }
        }
    }
}
