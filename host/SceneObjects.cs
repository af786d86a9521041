using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Placeholder layouts that hold the level objects (TNT, teleport pads, lasers, pipes, platforms, doors, springs,
/// magnets, hooks, water, dead zones, ghosts, custom gravity), set up as their scripts read them.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Mode 1: a block above a star (in Halloween maps a ghost drifting on a path), an uncuttable block that falls up,
    /// a star box, two touching TNT, a pair of teleport pads, a spring, a magnet and a hook.
    /// </summary>
    static LevelMap GadgetLayout(GameObject map, Transform template)
    {
        Part<Block>(template, "Slice-able Objects", "Block", 0f, 2f, 2f, 1f);
        Block up = Part<Block>(template, "Slice-able Objects", "Block", 3f, 2f, 1f, 1f);
        up.isCutable = false;
        Set(up, "gravityType", Enum.ToObject(Field(typeof(Block), "gravityType").FieldType, 0));
        if (map.transform.parent.name == "Maps " + GameMode.halloween)
        {
            GameObject ghost = Piece(template, "StarHolder", "Ghost", 0f, -2f, 0f, 0f, true, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D));
            ghost.GetComponent<Rigidbody2D>().isKinematic = true;
            Set(ghost.AddComponent<MoveablePlatform>(), "wayPointHolder", Waypoints(template, 2f, -2f));
            ghost.AddComponent<Ghost>();
        }
        else
        {
            Part<Star>(template, "StarHolder", "Untagged", 0f, -2f, 0.5f, 0.5f);
        }
        Box(template, -3f, 2f);
        foreach (float x in new[] { -3f, -2f })
        {
            GameObject tnt = Piece(template, "Static", "TNT", x, -1f, 1f, 1f, false, typeof(Rigidbody2D), typeof(PointEffector2D));
            tnt.tag = "TNT";
            tnt.AddComponent<CircleCollider2D>().isTrigger = true;
            Obj("Sprite", tnt.transform, true, typeof(SpriteRenderer));
            tnt.AddComponent<TNT>();
        }
        TeleportPad[] pads = new[] { -4.5f, 4.5f }.Select(x => Piece(template, "Static", "TeleportPad", x, -3f, 1f, 0.3f, true, typeof(Animator)).AddComponent<TeleportPad>()).ToArray();
        for (int i = 0; i < 2; i++)
        {
            Set(pads[i], "other", pads[1 - i]);
            Set(pads[i], "pos", Obj("Pos", pads[i].transform).transform);
            pads[i].transform.GetChild(0).localPosition = new Vector3(0f, 0.5f);
        }
        Piece(template, "Static", "Spring", 2f, -3f, 1f, 0.3f, false, typeof(Animator)).AddComponent<SpringController>();
        Piece(template, "Static", "Magnet", -1f, -4f, 1f, 1f, true).AddComponent<Magnet>();
        GameObject hook = Piece(template, "Static", "Hook", 2f, 4f, 0.5f, 0.5f, true, typeof(Rigidbody2D), typeof(HingeJoint2D));
        hook.GetComponent<Rigidbody2D>().isKinematic = true;
        hook.AddComponent<Hook>();
        Hint(template, new Vector2(0f, 3f), new Vector2(0f, 1f));
        return map.AddComponent<LevelMap_Mode1>();
    }

    /// <summary>
    /// Mode 4: BoxLayout with a laser whose beam a mirror turns onto the star box, a pipe blowing at the box, a dead
    /// zone, water, a platform on a waypoint, and a door button with its lock door.
    /// </summary>
    static LevelMap LaserLayout(GameObject map, Transform template)
    {
        LevelMap level = BoxLayout<LevelMap_Mode4>(map, template);
        GameObject laser = Obj("Laser", template.Find("Static"), true, typeof(LineRenderer));
        laser.tag = "Laser";
        laser.transform.localPosition = new Vector3(4f, -1.5f);
        laser.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        laser.AddComponent<Laser>();
        Piece(template, "Static", "Mirror", 4f, 2f, 1.4f, 0.2f, false).transform.localEulerAngles = new Vector3(0f, 0f, -45f);
        GameObject pipe = Piece(template, "Static", "Pipe", -4f, 2f, 1f, 0.5f, true, typeof(PointEffector2D));
        pipe.GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0f);
        Obj("Sprite", pipe.transform, true, typeof(SpriteRenderer));
        Obj("Blade", pipe.transform);
        Obj("Light", pipe.transform, true, typeof(ParticleSystem));
        pipe.AddComponent<Pipe>();
        DeadZone dead = Piece(template, "Static", "DeadZone", -3f, -3f, 2f, 1f, true).AddComponent<DeadZone>();
        Set(dead, "sr", new[] { Make<SpriteRenderer>("Sprite", dead.transform) });
        Piece(template, "Static", "Water", 2.5f, -3f, 2f, 1f, true).tag = "Underwater";
        GameObject platform = Piece(template, "Static", "Platform", -3f, -5f, 2f, 0.3f, false, typeof(Rigidbody2D));
        platform.GetComponent<Rigidbody2D>().isKinematic = true;
        MoveablePlatform moving = platform.AddComponent<MoveablePlatform>();
        Set(moving, "wayPointHolder", Waypoints(template, 0f, -5f));
        Set(moving, "pathType", DG.Tweening.PathType.Linear);
        LockDoor door = Piece(template, "Static", "LockDoor", 3f, -6f, 0.3f, 2f, false, typeof(Animator)).AddComponent<LockDoor>();
        Set(door, "sr", Make<SpriteRenderer>("Left", door.transform));
        Set(door, "sr2", Make<SpriteRenderer>("Right", door.transform));
        DoorButton button = Piece(template, "Static", "DoorButton", 1.5f, -5f, 1f, 0.3f, false, typeof(Animator)).AddComponent<DoorButton>();
        Set(button, "sr", Make<SpriteRenderer>("Sprite", button.transform));
        Set(button, "obj", new[] { door.gameObject });
        return level;
    }

    /// <summary>
    /// An object in a holder with a box collider (none when w is 0) and the given engine components.
    /// </summary>
    static GameObject Piece(Transform template, string holder, string name, float x, float y, float w, float h, bool trigger, params Type[] types)
    {
        GameObject go = Obj(name, template.Find(holder), true, types);
        go.transform.localPosition = new Vector3(x, y);
        Collider2D c = w > 0f ? go.AddComponent<BoxCollider2D>() : go.AddComponent<CircleCollider2D>();
        if (c is BoxCollider2D box)
        {
            box.size = new Vector2(w, h);
        }
        c.isTrigger = trigger;
        return go;
    }

    static StarBox Box(Transform template, float x, float y)
    {
        StarBox box = Part<StarBox>(template, "StarBox", "StarBox", x, y, 1f, 1f);
        box.material = new Material { name = "StarBox" };
        Set(box, "starSR", Make<SpriteRenderer>("Star", box.transform));
        Set(box, "ani", box.gameObject.AddComponent<Animator>());
        return box;
    }

    /// <summary>
    /// A waypoint holder in the static holder with one waypoint at (x, y).
    /// </summary>
    static Transform Waypoints(Transform template, float x, float y)
    {
        Transform holder = Obj("Waypoints", template.Find("Static")).transform;
        Obj("Point", holder).transform.localPosition = new Vector3(x, y);
        return holder;
    }
}
