// Stand-in for Unity's player loop: host-facing frame loop, object lifecycle messages, coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal const int dontDestroyScene = -1;
        private static List<GameObject> objects = new List<GameObject>();
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Timed> timed = new List<Timed>();
        private static List<Object> destroyQueue = new List<Object>();
        private static List<GameObject> built = new List<GameObject>();
        private static int buildDepth;
        private static float fixedAccumulator;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static readonly List<Exception> Exceptions = new List<Exception>();

        private class Timed
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float at;
        }

        internal static int CurrentSceneHandle
        {
            get { return buildDepth > 0 ? buildingScene : SceneManager.activeHandle; }
        }

        private static int buildingScene;

        /// <summary>
        /// Ends the running game as quitting does (every awoken behaviour gets OnDestroy) and starts empty.
        /// </summary>
        public static void Reset()
        {
            foreach (MonoBehaviour mb in behaviours.Where(b => b.awoken && !b.destroyed).ToArray())
            {
                Call(mb, "OnDestroy", null);
            }
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            timed.Clear();
            destroyQueue.Clear();
            built.Clear();
            buildDepth = 0;
            fixedAccumulator = 0f;
            Exceptions.Clear();
            SceneManager.ResetScenes();
            Time.ResetClock();
            Input.ResetInput();
            PlayerPrefs.Reload();
            Social.localUser = new SocialPlatforms.LocalUser();
        }

        internal static GameObject[] Roots(int sceneHandle)
        {
            return objects.Where(g => g.transform.parent == null && g.sceneHandle == sceneHandle).ToArray();
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (buildDepth > 0)
            {
                built.Add(go);
            }
        }

        public static void BeginBuild(int sceneHandle)
        {
            if (buildDepth++ == 0)
            {
                buildingScene = sceneHandle;
            }
        }

        public static void EndBuild()
        {
            if (--buildDepth > 0)
            {
                return;
            }
            GameObject[] woken = built.ToArray();
            built.Clear();
            foreach (GameObject go in woken)
            {
                if (go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (buildDepth == 0 && mb.gameObject.activeInHierarchy)
                {
                    WakeBehaviour(mb);
                }
            }
        }

        internal static void ReplaceTransform(Transform old, Transform replacement)
        {
            replacement.localPosition = old.localPosition;
            replacement.localScale = old.localScale;
            replacement.localEulerAngles = old.localEulerAngles;
            replacement.children = old.children;
            replacement.parentTransform = old.parentTransform;
            foreach (Transform child in replacement.children)
            {
                child.parentTransform = replacement;
            }
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = replacement;
            }
            old.destroyed = true;
        }

        private static void Wake(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (go.activeInHierarchy)
                {
                    WakeBehaviour(mb);
                }
            }
        }

        private static void WakeBehaviour(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                Message(mb, "OnEnable");
            }
        }

        private static List<GameObject> Subtree(GameObject go, bool activeOnly)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children.ToArray())
                {
                    if (!activeOnly || child.gameObject.activeSelf)
                    {
                        list.Add(child.gameObject);
                    }
                }
            }
            return list;
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (buildDepth > 0)
            {
                if (nowActive && !built.Contains(go))
                {
                    built.AddRange(Subtree(go, true));
                }
                return;
            }
            foreach (GameObject g in Subtree(go, true))
            {
                if (nowActive)
                {
                    Wake(g);
                }
                else
                {
                    foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                    {
                        if (mb.awoken && mb.enabled)
                        {
                            Message(mb, "OnDisable");
                        }
                        StopCoroutines(mb, c => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (b is MonoBehaviour mb && buildDepth == 0 && mb.gameObject.activeInHierarchy && mb.awoken)
            {
                Message(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
            {
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && arg == null && ps[0].HasDefaultValue)
            {
                arg = ps[0].DefaultValue;
            }
            try
            {
                return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        private static void Message(MonoBehaviour mb, string name, object arg = null)
        {
            if (Call(mb, name, arg) is IEnumerator routine)
            {
                StartCoroutine(mb, routine);
            }
        }

        public static void RunFrame(float dt)
        {
            SceneManager.ProcessLoads();
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunPhase("FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            RunPhase("Update");
            RunTimed();
            StepCoroutines(false);
            RunPhase("LateUpdate");
            RunPhase("OnRenderObject");
            StepCoroutines(true);
            ProcessDestroys();
            Input.EndFrame();
            PlayerPrefs.Save();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
        }

        private static void RunPhase(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.destroyed && Find(mb.GetType(), name) != null && mb.isActiveAndEnabled)
                {
                    Message(mb, name);
                }
            }
        }

        public static void SendToAll(string name, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled && Find(mb.GetType(), name) != null)
                {
                    Message(mb, name, arg);
                }
            }
        }

        internal static void Schedule(float delay, Action action)
        {
            timed.Add(new Timed { action = action, at = Time.time + delay });
        }

        internal static void Invoke(MonoBehaviour mb, string name, float delay)
        {
            timed.Add(new Timed { owner = mb, method = name, at = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            timed.RemoveAll(t => t.owner == (object)mb && (name == null || t.method == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return timed.Any(t => t.owner == (object)mb && t.method == name);
        }

        private static void RunTimed()
        {
            foreach (Timed t in timed.Where(t => Time.time >= t.at).ToArray())
            {
                timed.Remove(t);
                if (t.action != null)
                {
                    t.action();
                }
                else if (t.owner)
                {
                    Call(t.owner, t.method, null);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && match(c)).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
                else if (c.endOfFrame == endOfFrame && c.Ready())
                {
                    Step(c);
                }
            }
        }

        private static void Step(Coroutine c)
        {
            c.ClearWait();
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Exceptions.Add(e);
                    Debug.LogError(e);
                    moved = false;
                    c.stack.Clear();
                    c.stack.Push(top);
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.Wait(top.Current);
                return;
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj)
            {
                return;
            }
            if (delay > 0f)
            {
                Schedule(delay, () => Destroy(obj, 0f));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go, false);
                foreach (GameObject g in tree)
                {
                    bool active = g.activeInHierarchy;
                    foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                    {
                        if (active && mb.awoken && mb.enabled)
                        {
                            Message(mb, "OnDisable");
                        }
                        if (mb.awoken)
                        {
                            Message(mb, "OnDestroy");
                        }
                    }
                }
                if (go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                    }
                }
                objects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled)
                    {
                        Message(mb, "OnDisable");
                    }
                    Message(mb, "OnDestroy");
                }
                // A Transform is removed here like any other component, unlike Unity, which
                // refuses to destroy a Transform and logs an error.
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                behaviours.Remove(comp as MonoBehaviour);
            }
            else
            {
                // Any other Object, such as a ScriptableObject, is only flagged as destroyed in
                // this stub and gets no OnDisable or OnDestroy, unlike Unity, which sends both.
                obj.destroyed = true;
            }
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), false);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            BeginBuild(CurrentSceneHandle);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, map, from.GetType().Assembly != typeof(Engine).Assembly);
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
            }
            EndBuild();
            return original is GameObject ? (Object)root : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                if (cc is MonoBehaviour mb)
                {
                    behaviours.Add(mb);
                }
            }
            Transform t = copy.transform;
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentTransform = t;
                t.children.Add(cc.transform);
            }
            return copy;
        }

        private static readonly HashSet<string> skipped = new HashSet<string> { "children", "parentTransform", "<gameObject>k__BackingField", "awoken", "started", "destroyed" };

        private static void CopyFields(object from, object to, Dictionary<object, object> map, bool serializedOnly)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool stub = t.Assembly == typeof(Engine).Assembly;
                    if (skipped.Contains(f.Name) || f.IsInitOnly && !stub)
                    {
                        continue;
                    }
                    if (serializedOnly && !stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsNotSerialized)
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class or a
            // dictionary, is shared between original and clone in this stub, unlike Unity, which
            // gives the clone its own copies of serialized class instances.
            return value;
        }
    }
}
