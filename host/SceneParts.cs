/*
 * Shared helpers for the scene builders. They create named objects and components under a parent
 * and read or write fields by name through reflection. Fill is a final pass over whatever
 * serialized references are still empty. It walks game components breadth-first from a queue, and
 * every game-type placeholder it creates joins the queue, so that placeholder's own fields get
 * filled in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What the engine's scene files would hold: objects, components and their serialized fields.
/// </summary>
public static partial class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        // The component is added after the active state is set. On an inactive object, its Awake
        // therefore waits until the object is activated.
        return Obj(name, parent, active).AddComponent<T>();
    }

    static FieldInfo Field(Type type, string name)
    {
        // Walks from the runtime type up through its base types, because GetField on a derived
        // type does not return a base class's private fields.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        throw new MissingFieldException(type.Name, name);
    }

    public static void Set(object target, string name, object value)
    {
        Field(target.GetType(), name).SetValue(target, value);
    }

    public static T Get<T>(object target, string name)
    {
        return (T)Field(target.GetType(), name).GetValue(target);
    }

    /// <summary>
    /// A popup closes through its "Close" clip, whose animation event calls Deactive.
    /// </summary>
    public static T Popup<T>(string name, Transform parent) where T : Component
    {
        T popup = Make<T>(name, parent, false);
        popup.gameObject.AddComponent<Animator>().AddEvent("Close", "Deactive", 0.25f);
        return popup;
    }

    /// <summary>
    /// Sizes for empty array fields, tried first as "Type.field" and then as the bare field name. A
    /// field in neither gets one element per game mode.
    /// </summary>
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        { "Rate.stars", 5 }, { "stars", 3 }, { "medalImages", 3 }, { "medalImages2", 3 }, { "dots", 3 }, { "panels", 3 }, { "texts", 5 }, { "buttonPanels", 5 },
        { "buttonColors", 3 }, { "toggles", 4 }, { "scrollerImages", 2 }
    };

    static bool IsSerialized(FieldInfo f)
    {
        // A field counts as scene-stored when it is an instance field that is public or marked
        // SerializeField, and not readonly.
        return !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);
    }

    static bool Fillable(Type t)
    {
        // Abstract types, bare Object, Data and LevelData never get placeholders, and neither do
        // ScriptableObject assets.
        return (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t))
            && !t.IsAbstract && t != typeof(Object) && t != typeof(Data) && t != typeof(LevelData);
    }

    /// <summary>
    /// Fills every still-empty serialized reference under root: a game component that the scene
    /// already holds once is linked, anything else gets a blank placeholder child of the field's type.
    /// </summary>
    public static void Fill(params GameObject[] roots)
    {
        List<Component> all = roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).ToList();
        Queue<Component> queue = new Queue<Component>(all.Where(c => c.GetType().Assembly == typeof(Controller).Assembly));
        while (queue.Count > 0)
        {
            Component c = queue.Dequeue();
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly).Where(IsSerialized))
                {
                    Type ft = f.FieldType;
                    object value = f.GetValue(c);
                    // `!o` also catches Unity objects that are destroyed or compare equal to null,
                    // not only a C# null.
                    if (Fillable(ft) && (value == null || value is Object o && !o))
                    {
                        f.SetValue(c, Blank(ft, f.Name, c.transform, all, queue));
                    }
                    else if (ft.IsArray && (Fillable(ft.GetElementType()) || ft.GetElementType() == typeof(Color)) && (value == null || ((Array)value).Length == 0))
                    {
                        // t is the declaring type, so an inherited field is keyed by its base
                        // class's name. A "stars" field gets 3, unless its class is Rate, where
                        // "Rate.stars" matches first and gives 5.
                        Array made = Array.CreateInstance(ft.GetElementType(), (Sizes.TryGetValue(t.Name + "." + f.Name, out int size) || Sizes.TryGetValue(f.Name, out size)) ? size : Controller.TOTAL_MODE);
                        f.SetValue(c, made);
                        for (int i = 0; i < made.Length; i++)
                        {
                            // Color arrays start at Shade(11) = (0.07, 0.49, 0.13, 1). Other
                            // elements get placeholders named after the field plus their index,
                            // such as "stars0".
                            made.SetValue(ft.GetElementType() == typeof(Color) ? Shade(i + 11) : Blank(ft.GetElementType(), f.Name + i, c.transform, all, queue), i);
                        }
                    }
                    else if (value == null && (ft == typeof(string[]) || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        // A null string array becomes an empty array, since the array constructor
                        // needs a length of 0. A null list becomes a new empty list.
                        f.SetValue(c, Activator.CreateInstance(ft, ft.IsArray ? new object[] { 0 } : null));
                    }
                    else if (ft.IsArray && Fillable(ft.GetElementType()) && value is Array array)
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) == null)
                            {
                                array.SetValue(Blank(ft.GetElementType(), f.Name + i, c.transform, all, queue), i);
                            }
                        }
                    }
                }
            }
        }
    }

    static object Blank(Type type, string name, Transform parent, List<Component> all, Queue<Component> queue)
    {
        if (type.Assembly == typeof(Controller).Assembly)
        {
            // Take(2) is enough to tell none, one and several apart. One instance is linked, while
            // several leave the field null because no single one can be chosen.
            Component[] existing = all.Where(type.IsInstanceOfType).Take(2).ToArray();
            if (existing.Length > 0)
            {
                return existing.Length == 1 ? existing[0] : null;
            }
        }
        if (type == typeof(GameObject))
        {
            return Obj(name, parent);
        }
        if (!typeof(Component).IsAssignableFrom(type))
        {
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        Component made = Obj(name, parent).AddComponent(type);
        // Adding the new component to all lets later fields link to it instead of creating
        // another. Queueing game types gets their own fields filled too.
        all.Add(made);
        if (type.Assembly == typeof(Controller).Assembly)
        {
            queue.Enqueue(made);
        }
        return made;
    }
}
