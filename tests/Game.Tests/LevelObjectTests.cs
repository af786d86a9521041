/*
 * Plays the laser and gadget layouts and checks what each level object does when the engine
 * reports a contact: lasers, dead zones, teleport pads, ghosts, TNT, springs, magnets, hooks,
 * custom gravity, pipes, moving platforms, door buttons and water. Level finds a level number that
 * builds a given layout. Col gets the collider of a given or found component. Beam turns the laser
 * line's points into text, and Popped reads whether a star box's animator got the Pop trigger.
 * Contacts are injected with Engine.ReportContact, and time is advanced with Play.Frames or
 * Engine.RunFrame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level objects of the host's gadget and laser layouts, played through the game.
/// </summary>
public class LevelObjectTests
{
    /// <summary>The first level from 'from' on that the named layout builds.</summary>
    static int Level(string layout, int from = 1)
    {
        int n = Scenes.Layouts.Count;
        // The formula takes level L to build layout index (L - 1) mod n and returns the first such
        // L at or after from. For example, with n = 4, index 2 and from = 505: (2 - 505 + 1) % 4
        // is -2 in C#, adding 4 gives 2 and % 4 keeps 2, so the result is 507, and (507 - 1) % 4 =
        // 2. The added n keeps a negative remainder in range.
        return from + ((Scenes.Layouts.FindIndex(l => l.Method.Name == layout) - from + 1) % n + n) % n;
    }

    static Collider2D Col<T>(T c = null) where T : Component
    {
        // With no component given, the first one of type T found in the scene is used.
        return (c ?? Play.Find<T>()).GetComponent<Collider2D>();
    }

    static string Beam()
    {
        LineRenderer beam = Play.Find<LineRenderer>();
        // Points are joined with Vector3's own text form, so the expected strings below are
        // written in that same form.
        return string.Join(" ", Enumerable.Range(0, beam.positionCount).Select(i => beam.GetPosition(i)));
    }

    static bool Popped(StarBox box)
    {
        return Scenes.Get<Animator>(box, "ani").triggers.Contains("Pop");
    }

    [Fact]
    public void LaserPopsItsBoxDeadZoneTakesItsTypeGhostCountsAndPadsTeleport()
    {
        Play.Boot(_ => ModeTests.FinishNormal(170));
        int level = Level("LaserLayout");
        PlayLevel.Open(level);
        // Unbounced, the beam has three points and ends at (0.50, 1.86).
        Assert.Equal("(4.00, -1.50, 0.00) (4.00, 1.86, 0.00) (0.50, 1.86, 0.00)", Beam());
        StarBox box = Play.Find<StarBox>();
        Assert.False(Popped(box));
        // The block touching the dead zone is removed and the box is popped, and 1.7 s later three
        // stars are saved.
        Engine.ReportContact(Col(PlayLevel.Blocks()[0]), Col<DeadZone>());
        Play.Frames(0.2f);
        Assert.Equal((0, true), (PlayLevel.Blocks().Length, Popped(box)));
        Play.Frames(1.7f);
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(level, GameMode.normal));

        // With one bounce the beam ends on the mirror and the box stays; the dead zone takes it.
        GameController.Instance.ui.result.Retry();
        Play.Frames(0.5f);
        // bounceLimit 1 cuts the beam to two points, so the box is not popped until the dead zone
        // takes it.
        Scenes.Set(Play.Find<Laser>(), "bounceLimit", 1);
        Play.Frames(1.5f);
        box = Play.Find<StarBox>();
        Assert.Equal(("(4.00, -1.50, 0.00) (4.00, 1.86, 0.00)", false), (Beam(), Popped(box)));
        Engine.ReportContact(Col(box), Col<DeadZone>());
        Play.Frames(0.2f);
        Assert.False(box.gameObject.activeSelf);

        // Halloween: the star box goes through the pads (a ghost drifting in first is ignored), a cuttable block bounces off, the touched ghost counts.
        GameController.Instance.ui.Back();
        Play.Frames(1f);
        level = Level("GadgetLayout");
        // Opens the gadget layout in halloween mode directly through Controller.
        Controller.Instance.ActiveGame(new LevelData(level, GameMode.halloween));
        Play.Frames(1f);
        box = Play.Find<StarBox>();
        TeleportPad[] pads = Object.FindObjectsOfType<TeleportPad>();
        // The ghost's contact with pad 0 comes first and must not start a teleport, so the box's
        // own contact is the one traced.
        Engine.ReportContact(Col<Ghost>(), Col(pads[0]));
        Engine.ReportContact(Col(box), Col(pads[0]));
        Play.Frames(0.5f);
        // Mid-teleport the box is kinematic and turned. After 1.5 s more it sits on pad 1, moving
        // up at 5, dynamic again and at full scale.
        Assert.True(box.GetComponent<Rigidbody2D>().isKinematic && box.transform.localEulerAngles.z > 0f);
        Play.Frames(1.5f);
        Assert.Equal((pads[1].transform.localPosition, new Vector2(0f, 5f), false, Vector3.one),
            (box.transform.localPosition, box.GetComponent<Rigidbody2D>().velocity, box.GetComponent<Rigidbody2D>().isKinematic, box.transform.localScale));
        Block block = PlayLevel.Blocks()[0];
        block.rigidbody.velocity = new Vector2(1f, -2f);
        Engine.ReportContact(Col(block), Col(pads[0]));
        // The pad reflects a cuttable block's vertical velocity: (1, -2) becomes (1, 2).
        Assert.Equal(new Vector2(1f, 2f), block.rigidbody.velocity);

        Ghost ghost = Play.Find<Ghost>();
        Vector3 at = ghost.transform.position;
        // The touched ghost waits. At 0.7 s there are no stars and it has not moved; by 1.0 s
        // three stars are saved and the ghost has risen.
        Engine.ReportContact(Col(block), Col(ghost));
        Play.Frames(0.7f);
        Assert.Equal((0, at), (PrefInfo.GetTotalStarForLevel(level, GameMode.halloween), ghost.transform.position));
        Play.Frames(0.3f);
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(level, GameMode.halloween));
        Assert.True(ghost.transform.position.y > at.y);
        Play.NoErrors();
    }

    [Fact]
    public void LateLevelsWakeLateTntBlowsOnceAboveItsThresholdAndSetsOffTouchingTntAndGadgetsAct()
    {
        // The first gadget level at or after 505, whose bodies start with physics simulation off.
        int level = Level("GadgetLayout", 505);
        Play.Boot(_ => ModeTests.FinishNormal(level - 1));
        Controller.Instance.menuController.levelButtonManager.buttons[0][level - 1].Select();
        Play.Frames(0.3f);
        Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>().Where(rb => rb.GetComponent<Block>() || rb.GetComponent<StarBox>() || rb.GetComponent<TNT>()).ToArray();
        // Five bodies: none simulated 0.3 s after the select, all simulated 0.2 s later.
        Assert.Equal((5, false), (bodies.Length, bodies.Any(rb => rb.simulated)));
        Play.Frames(0.2f);
        Assert.True(bodies.All(rb => rb.simulated));

        TNT[] tnt = Object.FindObjectsOfType<TNT>();
        // TNT 0's circle collider meeting TNT 1's box collider records them as touching, so TNT 1
        // is expected to go off after TNT 0.
        Engine.ReportContact(tnt[0].GetComponent<CircleCollider2D>(), tnt[1].GetComponent<BoxCollider2D>());
        Block block = PlayLevel.Blocks()[0];
        PointEffector2D[] blast = tnt.Select(t => t.GetComponent<PointEffector2D>()).ToArray();
        // Speed 2 is under the threshold and enables nothing. Speed 2.2 blows TNT 0 at force 20.
        // The hit at speed 5, 0.04 s later, reads 17 rather than a fresh blast. TNT 1 stays off
        // throughout.
        foreach ((float speed, float force) in new[] { (2f, 0f), (2.2f, 20f), (5f, 17f) })
        {
            block.rigidbody.velocity = new Vector2(0f, -speed);
            Engine.ReportContact(Col(block), tnt[0].GetComponent<BoxCollider2D>());
            Assert.Equal((force > 0f, force, false), (blast[0].enabled, blast[0].forceMagnitude, blast[1].enabled));
            Play.Frames(0.04f);
        }
        Play.Frames(0.1f);
        // 0.1 s later the force has dropped to 8 and the touching TNT has gone off. By 0.5 s both
        // are inactive and TNT 0's first child is active.
        Assert.Equal((8f, true), (blast[0].forceMagnitude, blast[1].enabled));
        Play.Frames(0.5f);
        Assert.Equal((false, false, true), (tnt[0].gameObject.activeSelf, tnt[1].gameObject.activeSelf, tnt[0].transform.GetChild(0).gameObject.activeSelf));

        // Springs animate, magnets stop and fix blocks, hooks take what they touch, custom gravity pulls at g.
        Engine.ReportContact(Col(block), Col<SpringController>());
        Assert.Contains("Active", Play.Find<SpringController>().GetComponent<Animator>().triggers);
        Engine.ReportContact(Col(block), Col<Magnet>());
        Assert.Equal((Vector2.zero, true), (block.rigidbody.velocity, block.rigidbody.isKinematic));
        StarBox box = Play.Find<StarBox>();
        Engine.ReportContact(Col(box), Col<Hook>());
        Assert.Equal(box.GetComponent<Rigidbody2D>(), Play.Find<HingeJoint2D>().connectedBody);
        Rigidbody2D up = Object.FindObjectsOfType<Block>().Single(b => !b.isCutable).rigidbody;
        // Mass 3 separates acceleration from force. A force of 9.81 would change the velocity by
        // only a third as much, but the check expects exactly 9.81 * fixedDeltaTime upward, with
        // gravityScale 0.
        up.mass = 3f;
        float before = up.velocity.y;
        Engine.RunFrame(Time.fixedDeltaTime);
        Assert.Equal(0f, up.gravityScale);
        Assert.Equal(9.81 * Time.fixedDeltaTime, up.velocity.y - before, 4);
        Play.NoErrors();
    }

    [Fact]
    public void BlownTntSetsOffTheTntItsBlastReachesATenthOfASecondLater()
    {
        Play.Boot(_ => ModeTests.FinishNormal(4));
        PlayLevel.Open(Level("GadgetLayout"));
        PointEffector2D[] blast = Object.FindObjectsOfType<TNT>().Select(t => t.GetComponent<PointEffector2D>()).ToArray();
        // Only TNT 0 is blown by hand, and the other is expected to follow between 0.08 s and 0.10
        // s later.
        blast[0].GetComponent<TNT>().Blow();
        Play.Frames(0.08f);
        Assert.Equal((true, false), (blast[0].enabled, blast[1].enabled));
        Play.Frames(0.02f);
        Assert.True(blast[1].enabled);
        Play.NoErrors();
    }

    [Fact]
    public void PipeReachesTheFirstColliderPlatformLoopsDoorButtonTogglesOnceAndWaterActsByMaterial()
    {
        Play.Boot(_ => ModeTests.FinishNormal(10));
        PlayLevel.Open(Level("LaserLayout"));
        BoxCollider2D push = Play.Find<Pipe>().GetComponent<BoxCollider2D>();
        // The push box is offset by half its 3.5 length, so it starts at the pipe and runs out
        // along x.
        Assert.Equal((new Vector2(3.5f, 0.5f), new Vector2(1.75f, 0f)), (push.size, push.offset));
        Transform platform = Play.Find<MoveablePlatform>().transform;
        // Over 132 frames at 60 per second, x spans -3 to 0 at an average height of -5. The first
        // 12 positions repeat 120 frames (2 s) later.
        Vector3[] path = Enumerable.Range(0, 132).Select(_ => { Engine.RunFrame(1f / 60); return platform.position; }).ToArray();
        float[] xs = path.Select(p => System.MathF.Round(p.x, 1)).ToArray();
        Assert.Equal((-3f, 0f, -5f), (xs.Min(), xs.Max(), path.Average(p => p.y)));
        Assert.All(Enumerable.Range(0, 12), i => Assert.Equal(path[i].x, path[i + 120].x, 2));

        Block block = PlayLevel.Blocks()[0];
        Animator door = Play.Find<LockDoor>().GetComponent<Animator>();
        Engine.ReportContact(Col(block), Col<DoorButton>());
        // A second contact must not close the door again or retrigger the button animation.
        Engine.ReportContact(Col(block), Col<DoorButton>());
        Assert.Equal((true, 1), (door.GetBool("open"), Play.Find<DoorButton>().GetComponent<Animator>().triggers.Count(t => t == "Active")));

        Collider2D water = Object.FindObjectsOfType<Collider2D>().Single(c => c.CompareTag("Underwater"));
        // The star box keeps its material in a field named mat, while blocks use material.
        foreach ((Component body, string field) in new (Component, string)[] { (block, "material"), (Play.Find<StarBox>(), "mat") })
        {
            Rigidbody2D rb = body.GetComponent<Rigidbody2D>();
            // Entering water, plastic gets drag 3 and gravity 0, wood gets drag 3 and gravity -1
            // so it rises, and metal gets drag 4 and gravity 1. The call with true restores drag
            // 0, angular drag 0.05 and gravity 1.
            foreach ((BlockMaterial material, float drag, float gravity) in new[] { (BlockMaterial.Plastic, 3f, 0f), (BlockMaterial.Wood, 3f, -1f), (BlockMaterial.Metal, 4f, 1f) })
            {
                Scenes.Set(body, field, material);
                Engine.ReportContact(Col(body), water);
                Assert.Equal((drag, 0.1f, gravity), (rb.drag, rb.angularDrag, rb.gravityScale));
                Engine.ReportContact(Col(body), water, true);
                Assert.Equal((0f, 0.05f, 1f), (rb.drag, rb.angularDrag, rb.gravityScale));
            }
        }
        Play.NoErrors();
    }
}
