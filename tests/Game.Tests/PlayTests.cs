/*
 * Drives whole levels through the menu and checks the HUD, saved medals, result screen and chapter
 * messages, then checks the medal rules on bare level maps. PlayLevel holds the shared steps: Open
 * presses a level button and waits for the game, Blocks lists the cuttable pieces that Cut and
 * TouchStar default to, and Hud and ShownMedals read labels by field name. Each fact boots its own
 * game with Play.Boot or starts from an empty data folder, and most end with Play.NoErrors. Saved
 * progress in PrefInfo carries across Retry, Back and reopening within one fact, so later steps
 * depend on earlier ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Steps of playing a level, for any test that plays one.
/// </summary>
public static class PlayLevel
{
    /// <summary>
    /// Presses level n's button in the menu (it must be playable), lets the game slide in and closes
    /// a tutorial message the level opened.
    /// </summary>
    public static LevelMap Open(int level, GameMode mode = GameMode.normal)
    {
        // Buttons are grouped by mode index and level numbers start at 1, so level 1 is
        // buttons[(int)mode][0]; a level with no button throws here instead of opening.
        Controller.Instance.menuController.levelButtonManager.buttons[(int)mode][level - 1].Select();
        // One second of frames lets the game slide in before the caller inspects it; the first
        // fact expects the game's local x to be back at 0 after this.
        Play.Frames(1f);
        // Only some levels open a tutorial message, so the close and its half-second settle run
        // only when the panel is active; other levels return straight away.
        if (Controller.Instance.messagePanel.gameObject.activeSelf)
        {
            Controller.Instance.messagePanel.Close();
            Play.Frames(0.5f);
        }
        // The map the generator selected is returned so callers can check its type or children.
        return GameController.Instance.levelGenerator.selectedLevelMap;
    }

    /// <summary>The cuttable blocks on screen, pieces included.</summary>
    public static Block[] Blocks()
    {
        // The order is FindObjectsOfType's, so "first" in Cut and TouchStar means first in this
        // list; blocks that exist but aren't cuttable are left out, and the first fact expects
        // exactly one such block after its first cut.
        return Object.FindObjectsOfType<Block>().Where(b => b.isCutable).ToArray();
    }

    /// <summary>
    /// Drags the mouse vertically through a block (the first cuttable one by default), offset by dx from its centre.
    /// </summary>
    public static void Cut(Block block = null, float dx = 0f)
    {
        // Blocks()[0] throws when no cuttable block is left. For a block at (2, 1) and dx 0.5 the
        // stroke runs from (2.5, 2.5) down to (2.5, -0.5), 1.5 units either side of the centre
        // line.
        Vector2 at = (Vector2)(block ?? Blocks()[0]).transform.position + new Vector2(dx, 0f);
        Commands.Drag(at + new Vector2(0f, 1.5f), at - new Vector2(0f, 1.5f));
    }

    /// <summary>A block (the first cuttable one by default) enters the level's star.</summary>
    public static void TouchStar(Block block = null)
    {
        // The contact is reported directly between the two colliders, so the piece never has to
        // move onto the star.
        Engine.ReportContact((block ?? Blocks()[0]).GetComponent<Collider2D>(), Object.FindObjectOfType<Star>().GetComponent<Collider2D>());
    }

    /// <summary>
    /// Reads the text of the named Text field on GameController's ui; for example "totalSliceText"
    /// shows slices as done/target.
    /// </summary>
    public static string Hud(string field)
    {
        return Scenes.Get<Text>(GameController.Instance.ui, field).text;
    }

    public static int ShownMedals()
    {
        // Counts the active images in the result panel's "medalImages2" array; the inactive ones
        // stand for medals not earned.
        return Scenes.Get<Image[]>(GameController.Instance.ui.result, "medalImages2").Count(m => m.gameObject.activeSelf);
    }
}

/// <summary>
/// Playing a level from the menu, its result and what follows; then the rules they rest on.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Level 1 from a fresh boot: one horizontal drag cuts the block into two pieces, touching the
    /// star saves three medals, and replays show fewer medals without lowering the saved count.
    /// </summary>
    [Fact]
    public void DragCutsTheBlockAndThePieceOnTheStarSavesThreeMedals()
    {
        Play.Boot();
        LevelMap map = PlayLevel.Open(1);
        // After opening, the game object is active at local x 0 and the map's second child is
        // named "map0".
        Assert.Equal((true, 0f, "map0"), (GameController.Instance.gameObject.activeSelf, GameController.Instance.transform.localPosition.x, map.transform.GetChild(1).name));
        // Blocks take their Slicer2D material from the controller's first theme material.
        Assert.Equal(Controller.Instance.themeMaterials[0], PlayLevel.Blocks()[0].GetComponent<Slicer2D>().material);
        // The HUD starts at zero of one slice and zero of one star, with slice mode "BEST".
        Assert.Equal(("0/1", "0/1", "BEST"), (PlayLevel.Hud("totalSliceText"), PlayLevel.Hud("totalStarText"), PlayLevel.Hud("sliceModeText")));

        // The drag runs along y 2 from x -2 to x 5; the end pointer then sits at the drag's end
        // with z -5.
        Commands.Drag(new Vector2(-2f, 2f), new Vector2(5f, 2f));
        Play.Frames(0.1f);
        Transform end = GameController.Instance.ui.endPosPointer;
        Assert.Equal((true, new Vector3(5f, 2f, -5f)), (end.gameObject.activeSelf, end.localPosition));
        // One slice turns the one cuttable block into two, and the counter reads 1/1.
        Assert.Equal((2, "1/1"), (PlayLevel.Blocks().Length, PlayLevel.Hud("totalSliceText")));
        Assert.Single(Object.FindObjectsOfType<Block>(), b => !b.isCutable);

        PlayLevel.TouchStar();
        Play.Frames(0.5f);
        // Touching the star counts it, saves three medals for level 1 and marks it unlocked,
        // making the normal mode's unlocked total 1.
        Assert.Equal(("1/1", 3, true, 1), (PlayLevel.Hud("totalStarText"), PrefInfo.GetTotalStarForLevel(1, GameMode.normal),
            PrefInfo.IsThisLevelUnlocked(1, GameMode.normal), PrefInfo.GetTotalUnlockedLevel(GameMode.normal)));
        // The result panel is delayed: still hidden half a second after the star, shown 1.5
        // seconds later with three medal images.
        Assert.False(GameController.Instance.ui.result.gameObject.activeSelf);
        Play.Frames(1.5f);
        Assert.Equal((true, 3), (GameController.Instance.ui.result.gameObject.activeSelf, PlayLevel.ShownMedals()));
        string congrat = Scenes.Get<Text>(GameController.Instance.ui.result, "congratText").text;
        // The congratulation line must be one of the five entries in row 2 of congratTexts, in
        // upper case.
        Assert.Contains(congrat, Enumerable.Range(0, 5).Select(i => Controller.congratTexts[2, i].ToUpper()));

        // A replay with two extra slices shows one medal and keeps the three saved.
        GameController.Instance.ui.result.Retry();
        // Each of the three cuts splits whichever cuttable block is first, so the pieces go 1, 2,
        // 3, 4 and the counter reaches 3 against a target of 1.
        Play.Frames(1f);
        PlayLevel.Cut();
        PlayLevel.Cut(null, -0.5f);
        PlayLevel.Cut(null, 0.5f);
        Assert.Equal(("3/1", 4), (PlayLevel.Hud("totalSliceText"), PlayLevel.Blocks().Length));
        PlayLevel.TouchStar();
        Play.Frames(2f);
        // The replay's single medal is not saved because saved medals only rise, and the unlocked
        // total stays 1.
        Assert.Equal((1, 3, 1), (PlayLevel.ShownMedals(), PrefInfo.GetTotalStarForLevel(1, GameMode.normal), PrefInfo.GetTotalUnlockedLevel(GameMode.normal)));

        // Leaving right after a cut puts the popping slice counter back to rest, and the next cut pops it again.
        GameController.Instance.ui.result.Retry();
        Play.Frames(1f);
        // The counter's transform is held across leaving and reopening, so the same label is
        // checked before and after.
        Transform counter = Scenes.Get<Text>(GameController.Instance.ui, "totalSliceText").transform;
        PlayLevel.Cut();
        GameController.Instance.ui.Back();
        Play.Frames(1f);
        Assert.Equal(Vector3.one, counter.localScale);
        PlayLevel.Open(1);
        PlayLevel.Cut();
        // No frame runs after this cut, so the larger scale comes from the cut itself.
        Assert.True(counter.localScale.x > 1f);
        Play.NoErrors();
    }

    /// <summary>
    /// Chapter end at level 28, the stuck-hint panel on the tenth retry, and what follows the
    /// normal mode's last level.
    /// </summary>
    [Fact]
    public void ChapterEndShowsItsMessageBeforeTheNextLevelRetriesOpenTheStuckPanelOnceAndBackGoesToTheMenu()
    {
        // Levels 1 to 27 are marked finished before boot so that level 28 can be opened.
        Play.Boot(_ => Enumerable.Range(1, 27).ToList().ForEach(level => PrefInfo.SetLevelFinished(level, GameMode.normal)));
        PlayLevel.Open(28);
        MessagePanel message = Controller.Instance.messagePanel;
        // SkipLevel finishes level 28 without playing it; two seconds bring up the result panel
        // whose NextLevel is then pressed.
        GameController.Instance.SkipLevel();
        Play.Frames(2f);
        GameController.Instance.ui.result.NextLevel();
        Play.Frames(1f);
        // The chapter message shows while the selected level is still 28, so it comes before level
        // 29 loads.
        Assert.Equal((true, 28), (message.gameObject.activeSelf, GameController.Instance.selectedLevelData.level));
        Assert.Contains("YOU FINISHED CHAPTER", Scenes.Get<Text>(message, "body").text);
        Assert.Contains("Welcome to chapter", Scenes.Get<Text>(message, "footer").text);
        message.Close();
        Play.Frames(1f);
        // Once the message closes, level 29 is running and its number shows as a colour-tagged 0
        // before 29.
        Assert.Equal("<color=#878787>0</color>29", PlayLevel.Hud("currentLevelText"));

        // The tenth retry opens the stuck-hint panel instead of replaying; later retries never do.
        GameUI ui = GameController.Instance.ui;
        // The check runs on every retry, so the panel must stay hidden on retries 1 to 9 and 11 to
        // 25.
        for (int retry = 1; retry <= 25; retry++)
        {
            ui.Retry();
            Play.Frames(0.3f);
            Assert.Equal(retry == 10, ui.hintPanel_Stuck.gameObject.activeSelf);
            if (retry == 10)
            {
                // The panel is closed before going on; left open, it would still be active when
                // retry 11 is checked.
                ui.hintPanel_Stuck.Close();
                Play.Frames(0.6f);
            }
            if (retry == 12)
            {
                // Leaving at retry 12 returns to the menu with level 29's button (normal mode,
                // index 28) selected; reopening it and retrying up to 25 shows that leaving does
                // not restart the retry count.
                ui.Back();
                Play.Frames(1f);
                Assert.False(GameController.Instance.gameObject.activeSelf);
                Assert.True(Controller.Instance.menuController.levelButtonManager.buttons[0][28].isSelected);
                PlayLevel.Open(29);
            }
        }

        // The last level of the mode ends its chapter, then thanks the player and returns to the menu.
        ui.Back();
        // Level 699 is marked finished so that level 700, the last of the 700 normal levels
        // counted in RuleTests, can be opened.
        PrefInfo.SetLevelFinished(699, GameMode.normal);
        Play.Frames(1f);
        PlayLevel.Open(700);
        GameController.Instance.SkipLevel();
        Play.Frames(2f);
        GameController.Instance.ui.result.NextLevel();
        Play.Frames(1f);
        Assert.Contains("YOU FINISHED CHAPTER", Scenes.Get<Text>(message, "body").text);
        message.Close();
        Play.Frames(1f);
        Assert.Equal((true, "Thank you for playing this game", false), (message.gameObject.activeSelf, Scenes.Get<Text>(message, "header").text, GameController.Instance.gameObject.activeSelf));
        Play.NoErrors();
    }

    /// <summary>
    /// Levels 2 to 4: delivering pieces to the collector, a star box reaching its deliver zone, and
    /// a slice limit.
    /// </summary>
    [Fact]
    public void CollectorCountsTheDeliveredShareStarBoxesPopInTheGoalAndTheLimitRefusesSlices()
    {
        // Finishing level 1 before boot lets level 2 open.
        Play.Boot(_ => PrefInfo.SetLevelFinished(1, GameMode.normal));
        PlayLevel.Open(2);
        PlayLevel.Cut();
        Collider2D collector = GameController.Instance.collector.GetComponent<Collider2D>();
        // Only one of the two pieces is delivered first; it brings 25 of the 50 mass, which is not
        // enough to finish the level.
        Engine.ReportContact(PlayLevel.Blocks()[1].GetComponent<Collider2D>(), collector);
        Assert.Equal(("1/1", "25/50"), (PlayLevel.Hud("totalSliceText"), PlayLevel.Hud("totalMassText")));
        Assert.False(PrefInfo.IsThisLevelUnlocked(2, GameMode.normal));
        // The second piece completes the mass and saves three medals at once.
        Engine.ReportContact(PlayLevel.Blocks()[0].GetComponent<Collider2D>(), collector);
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(2, GameMode.normal));

        Play.Frames(2f);
        GameController.Instance.ui.result.NextLevel();
        Play.Frames(1f);
        // In level 3 the star box is reported as touching the deliver zone; the medals are not
        // saved at 2.5 seconds but are by 3.
        Engine.ReportContact(Object.FindObjectOfType<StarBox>().GetComponent<Collider2D>(), Object.FindObjectOfType<DeliverZone>().GetComponent<Collider2D>());
        Play.Frames(2.5f);
        Assert.False(PrefInfo.IsThisLevelUnlocked(3, GameMode.normal));
        Play.Frames(0.5f);
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(3, GameMode.normal));

        Play.Frames(2f);
        GameController.Instance.ui.result.NextLevel();
        Play.Frames(1f);
        MessagePanel message = Controller.Instance.messagePanel;
        message.Close();
        Play.Frames(0.5f);
        // Level 4 opens a tutorial message, closed before the first cut; the HUD then shows 1/1
        // and "MAX".
        PlayLevel.Cut();
        Assert.Equal(("1/1", "MAX"), (PlayLevel.Hud("totalSliceText"), PlayLevel.Hud("sliceModeText")));
        // The message is checked to be hidden before each refused cut, so the first two refusals
        // show nothing and it appears only after the third.
        for (int refusal = 1; refusal <= 3; refusal++)
        {
            Assert.False(message.gameObject.activeSelf);
            PlayLevel.Cut(null, 0.5f);
        }
        Assert.True(message.gameObject.activeSelf);
        // The refused cuts change nothing: still one slice and two pieces.
        Assert.Equal(("1/1", 2), (PlayLevel.Hud("totalSliceText"), PlayLevel.Blocks().Length));
        Play.NoErrors();
    }

    /// <summary>
    /// Level 6 finishes with no input: its map is LevelMap_Mode4, and within two seconds its mass
    /// count goes from 0/1 to 1/1 and three medals are saved.
    /// </summary>
    [Fact]
    public void TheLaserLevelIsModeFourAndTheBoxItsBeamPopsFinishesIt()
    {
        Play.Boot(_ => ModeTests.FinishNormal(5));
        Assert.IsType<LevelMap_Mode4>(PlayLevel.Open(6));
        Assert.Equal(("0/1", false), (PlayLevel.Hud("totalMassText"), PrefInfo.IsThisLevelUnlocked(6, GameMode.normal)));
        Play.Frames(2f);
        Assert.Equal(("1/1", 3), (PlayLevel.Hud("totalMassText"), PrefInfo.GetTotalStarForLevel(6, GameMode.normal)));
        Play.NoErrors();
    }

    /// <summary>
    /// CalculateMedal on bare maps: mode 1 by stars and slices, mode 2 by delivered mass, and mode
    /// 4 with a slice limit.
    /// </summary>
    [Fact]
    public void MedalsDropOnePerExtraSliceToOneAndAreNoneWhenTheTargetIsShort()
    {
        // Runs without Play.Boot; a fresh data folder and a lone GameController are all
        // CalculateMedal and PrefInfo need here.
        Play.NewDataFolder();
        new GameObject("Game").AddComponent<GameController>();
        GameObject maps = new GameObject("Maps");
        int level = 0;
        // Each call gives the map a new level number before calculating, because saved medals only
        // rise and reusing a level would hide a lower result behind an earlier higher one.
        int Medals(LevelMap map)
        {
            map.levelData = new LevelData(++level, GameMode.normal);
            map.CalculateMedal();
            return PrefInfo.GetTotalStarForLevel(level, GameMode.normal);
        }
        LevelMap_Mode1 stars = maps.AddComponent<LevelMap_Mode1>();
        stars.currentTotalStar = 1;
        stars.currentTotalSlice = 2;
        // One star with two slices gives 2 medals, nine slices still give 1, and no star gives 0.
        Assert.Equal(2, Medals(stars));
        stars.currentTotalSlice = 9;
        Assert.Equal(1, Medals(stars));
        stars.currentTotalStar = 0;
        Assert.Equal(0, Medals(stars));

        LevelMap_Mode2 mass = maps.AddComponent<LevelMap_Mode2>();
        mass.totalMass = 50;
        mass.currentTotalMass = 49.9f;
        // 49.9 of 50 mass is short of the target and gives 0; exactly 50 with one slice gives 2.
        Assert.Equal(0, Medals(mass));
        mass.currentTotalMass = 50f;
        mass.currentTotalSlice = 1;
        Assert.Equal(2, Medals(mass));

        // With a slice limit the count stops at the limit, so no medal is lost to slices.
        LevelMap_Mode4 limited = maps.AddComponent<LevelMap_Mode4>();
        // With a limit of 2, two slices are allowed, CanSlice then reports false, and a DoSlice
        // after that leaves the count at 2.
        limited.sliceLimit = true;
        limited.totalPossibleSlice = 2;
        limited.currentTotalStarBox = 1;
        for (int slice = 0; slice < 2; slice++)
        {
            Assert.True(limited.CanSlice());
            limited.DoSlice();
        }
        Assert.False(limited.CanSlice());
        limited.DoSlice();
        // Two slices within the limit keep all three medals; with no star box delivered the result
        // is 0.
        Assert.Equal((2, 3), (limited.currentTotalSlice, Medals(limited)));
        limited.currentTotalStarBox = 0;
        Assert.Equal(0, Medals(limited));
    }
}
