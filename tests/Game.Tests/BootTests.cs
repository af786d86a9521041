/*
 * Boots the game from scene 0 with a fresh data folder whose first levels are already marked
 * finished, then checks what the loader and the menu show for that progress. Static state is
 * cleared before the load, so the later checks see only what this boot set: appKey,
 * MenuController.Instance and Application.OpenedUrls. Time moves only through Play.Frames and Tap,
 * so the order of the asserts matters. The loader must still be active just before about 2.05
 * seconds of game time, and the menu scene must be active 0.35 seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    /// <summary>
    /// Queues a primary mouse press and runs one 1/60 second frame, so the press is handled on that
    /// frame.
    /// </summary>
    static void Tap()
    {
        Commands.Press(KeyCode.Mouse0);
        Engine.RunFrame(1f / 60);
    }

    /// <summary>
    /// With finished=0 the test expects level 1 and a counter of 000 with all three digits grey.
    /// With finished=30 it expects level 31 and only the single leading zero of 030 grey, so the
    /// counter is zero-padded to three digits and only the padding is coloured.
    /// </summary>
    [Theory]
    [InlineData(0, "(Level 1)", "<color=#C0C0C0>000</color>/700")]
    [InlineData(30, "(Level 31)", "<color=#C0C0C0>0</color>30/700")]
    public void StartShowsTheLoaderThenTheMenuOnTheNextLevel(int finished, string play, string counter)
    {
        Play.NewDataFolder();
        for (int level = 1; level <= finished; level++)
        {
            PrefInfo.SetLevelFinished(level, GameMode.normal);
        }
        // Cleared first, so NotNull after boot shows the loader set the key and the Same checks
        // below refer to the menu made by this run.
        IronSource.Agent.appKey = null;
        MenuController.Instance = null;
        Application.OpenedUrls.Clear();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Play.Frames(0.5f);
        GameLoader loader = Play.Find<GameLoader>();
        Assert.StartsWith("LOADING", Scenes.Get<Text>(loader, "text").text);
        Assert.NotNull(IronSource.Agent.appKey);
        Tap();
        Spine.TrackEntry jump = loader.momo.AnimationState.GetCurrent(0);
        Assert.Equal("jump", jump.AnimationName);
        Tap();
        // A second tap during the jump must keep the same track entry, so tapping again does not
        // restart the animation.
        Assert.Same(jump, loader.momo.AnimationState.GetCurrent(0));

        // Time.time already includes the 0.5 seconds and both taps, so this runs to 2.05 seconds
        // after start. The loader is still on build index 0 then and must reach index 1 within
        // 0.35 more seconds.
        Play.Frames(2.05f - Time.time);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Frames(0.35f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play.Frames(0.3f);
        Assert.Equal(181, Controller.hardestModeUnlockedLevels[0]);
        Assert.Equal("4892/5923", Controller.Instance.hardestPlayerPassedTotal[0]);
        Assert.Equal(finished, PrefInfo.GetTotalUnlockedLevel(GameMode.normal));
        Assert.Contains(Controller.storeLink, Application.OpenedUrls);
        Assert.Same(MasterControl.Instance, Purchaser.Instance.masterControl);
        Assert.True(IronSource.Agent.bannerShown);
        Assert.True(Scenes.Get<bool>(FireBaseManager.Instance, "isReady"));

        AudioSource music = Scenes.Get<AudioSource>(SoundManager.Instance, "musicSource");
        Assert.True(music.isPlaying && music.clip.name == "theme");
        MenuController menu = MenuController.Instance;
        LevelButtonManager grid = menu.levelButtonManager;
        Assert.Equal("PLAY\n<size=10><color=#D72020>" + play + "</color></size>", Scenes.Get<Text>(menu, "playButtonText").text);
        Assert.Equal(counter, Scenes.Get<Text>(menu, "currentLevelText").text);
        // buttons[0] is indexed from zero, so index finished is the first unfinished level; for
        // example, 30 selects the button for level 31.
        Assert.True(grid.buttons[0][finished].isSelected);
        Assert.Same(grid.buttons[0][finished].transform, HandPointer.Instance.transform.parent);
        Assert.Equal("0/84", Scenes.Get<Text>(grid.chapters[0][0], "medalText").text);
        Text fetch = Scenes.Get<Text>(FireBaseManager.Instance, "text");
        // The label may be null before any fetch starts; ?? treats null as empty.
        Assert.Equal("", fetch.text ?? "");
        // The fetch label is expected to stay empty at first and read FETCHING... two seconds
        // later.
        Play.Frames(2f);
        Assert.Equal("FETCHING...", fetch.text);
        Play.Until(() => Controller.Instance.dailyChallengeManager.isInit);
        Assert.True(Controller.Instance.dailyChallengeManager.isInit);
        Play.NoErrors();
    }
}
