using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Placeholder level maps: one per level of each mode, each from a layout cycled by level number.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The layouts in cycle order (level n uses Layouts[(n - 1) % Count]): each adds its LevelMap
    /// to the map and fills the holders of the map's hidden template. More layouts go here.
    /// </summary>
    public static readonly List<Func<GameObject, Transform, LevelMap>> Layouts = new List<Func<GameObject, Transform, LevelMap>>
    {
        StarLayout, MassLayout, BoxLayout, LimitedStarLayout, GadgetLayout, LaserLayout
    };

    /// <summary>
    /// The template's holders in the child order LevelMap falls back on.
    /// </summary>
    static readonly string[] Holders = { "Slice-able Objects", "Static", "StarHolder", "Hint", "Goal", "StarBox" };

    static void BuildMaps(Transform[] mapHolders)
    {
        for (int mode = 0; mode < mapHolders.Length; mode++)
        {
            for (int level = 1; level <= Controller.GetTotalLevel((GameMode)mode); level++)
            {
                GameObject map = Obj("Map", mapHolders[mode], false);
                Transform template = Obj("Template", map.transform, false).transform;
                foreach (string holder in Holders)
                {
                    Obj(holder, template);
                }
                Layouts[(level - 1) % Layouts.Count](map, template);
                if ((GameMode)mode == GameMode.challenge)
                {
                    ChallengeSteps(template);
                }
            }
        }
    }

    /// <summary>
    /// Mode 1: a cuttable block above a star of its type, an uncuttable block beside it; the hint cuts the block.
    /// </summary>
    static LevelMap StarLayout(GameObject map, Transform template)
    {
        Part<Block>(template, "Slice-able Objects", "Block", 0f, 2f, 2f, 1f);
        Part<Block>(template, "Slice-able Objects", "Block", 3f, 2f, 1f, 1f).isCutable = false;
        Part<Star>(template, "StarHolder", "Untagged", 0f, -2f, 0.5f, 0.5f);
        Hint(template, new Vector2(0f, 3f), new Vector2(0f, 1f));
        return map.AddComponent<LevelMap_Mode1>();
    }

    /// <summary>
    /// The slice-limit tutorial: StarLayout with a slice limit, its hint moving a pointer along the cut
    /// that stays through the first drag.
    /// </summary>
    static LevelMap LimitedStarLayout(GameObject map, Transform template)
    {
        LevelMap level = StarLayout(map, template);
        level.sliceLimit = true;
        Obj("Pointer", template.Find("Hint"), true, typeof(SpriteRenderer));
        Set(template.Find("Hint").GetComponent<Hint>(), "isTutorial", true);
        return level;
    }

    /// <summary>
    /// Mode 2: two blocks of one type over the Collector; half their mass wins.
    /// </summary>
    static LevelMap MassLayout(GameObject map, Transform template)
    {
        Part<Block>(template, "Slice-able Objects", "Block", -1.5f, 2f, 2f, 1f);
        Part<Block>(template, "Slice-able Objects", "Block", 1.5f, 2f, 2f, 1f);
        Hint(template, new Vector2(-1.5f, 3f), new Vector2(-1.5f, 1f));
        LevelMap_Mode2 level = map.AddComponent<LevelMap_Mode2>();
        level.totalMass = 50;
        level.totalPossibleSlice = 1;
        return level;
    }

    /// <summary>
    /// Mode 3: a star box on a block, above a goal of its type.
    /// </summary>
    static LevelMap BoxLayout(GameObject map, Transform template)
    {
        return BoxLayout<LevelMap_Mode3>(map, template);
    }

    /// <summary>
    /// The star box parts on a map of mode T (3 or 4), which allows one slice.
    /// </summary>
    static LevelMap BoxLayout<T>(GameObject map, Transform template) where T : LevelMap
    {
        Part<Block>(template, "Slice-able Objects", "Block", 0f, 1f, 2f, 1f);
        StarBox box = Part<StarBox>(template, "StarBox", "StarBox", 0f, 2f, 1f, 1f);
        box.material = new Material { name = "StarBox" };
        Set(box, "starSR", Make<SpriteRenderer>("Star", box.transform));
        Set(box, "ani", box.gameObject.AddComponent<Animator>());
        Part<DeliverZone>(template, "Goal", "DeliverZone", 0f, -3f, 3f, 1f).GetComponent<Collider2D>().isTrigger = true;
        Hint(template, new Vector2(0f, 2f), new Vector2(0f, 0f));
        T level = map.AddComponent<T>();
        Set(level, "totalPossibleSlice", 1);
        return level;
    }

    /// <summary>
    /// A placeholder part in a holder: blocks and star boxes are bodies with a box collider, a star a circle trigger.
    /// </summary>
    static T Part<T>(Transform template, string holder, string tag, float x, float y, float w, float h) where T : Component
    {
        GameObject go = Obj(typeof(T).Name, template.Find(holder), true, typeof(SpriteRenderer));
        go.tag = tag;
        go.transform.localPosition = new Vector3(x, y);
        if (typeof(T) == typeof(Star))
        {
            go.AddComponent<Animator>();
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            return go.AddComponent<T>();
        }
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        if (typeof(T) != typeof(DeliverZone))
        {
            go.AddComponent<Rigidbody2D>().mass = w * h;
        }
        if (typeof(T) == typeof(Block))
        {
            go.AddComponent<Slicer2D>();
            go.AddComponent<ColliderLineRenderer2D>();
        }
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A Hint on the template's hint holder with its A/B point pair.
    /// </summary>
    static void Hint(Transform template, Vector2 a, Vector2 b)
    {
        Transform hints = template.Find("Hint");
        hints.gameObject.AddComponent<Hint>();
        Transform pair = Obj("Pair", hints).transform;
        Obj("A", pair).transform.localPosition = a;
        Obj("B", pair).transform.localPosition = b;
    }
}
