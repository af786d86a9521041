/*
 * Plays a level's hint, skip and ad flows against the stubbed IronSource agent, whose counters of
 * rewarded videos and interstitials show whether an ad was spent. Boot clears those counters
 * before the app starts. PressHint opens and uses the hint panel, allowing half a second for each
 * step. Reopen leaves to the menu and opens another level, which is also what counts as a level
 * start for interstitials. Labels reads HintManager's texts, where the checks find cooldown timers
 * at indexes 0, 2 and 4 and button captions at 1 and 3.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Hints, skips and ads as a player reaches them in a level.
/// </summary>
public class HintTests
{
    /// <summary>
    /// The SDK is static: zeroes the ad counters earlier tests left.
    /// </summary>
    static void Boot(Action<string> prepare = null)
    {
        IronSource.Agent.rewardedVideosShown = IronSource.Agent.interstitialsShown = 0;
        Play.Boot(prepare);
    }

    static GameUI Ui => GameController.Instance.ui;

    static string[] Labels()
    {
        return Scenes.Get<Text[]>(HintManager.Instance, "texts").Select(t => t.text).ToArray();
    }

    static bool HintShown()
    {
        // True once the first hint step of the loaded level map has been revealed.
        return Scenes.Get<bool>(Scenes.Get<Hint[]>(GameController.Instance.levelGenerator.selectedLevelMap, "hint")[0], "isShown");
    }

    static void PressHint()
    {
        Ui.ShowHintPanel();
        Play.Frames(0.5f);
        Ui.hintPanel.UseHint();
        Play.Frames(0.5f);
    }

    static void Reopen(int level)
    {
        Ui.Back();
        Play.Frames(1f);
        PlayLevel.Open(level);
    }

    [Fact]
    public void AHintComesFromStockThenFreeOnItsLevelThenFromAnAdWhoseCooldownCountsDown()
    {
        // Two finished levels make levels 2 and 3 playable for the ad and cooldown parts.
        Boot(_ => ModeTests.FinishNormal(2));
        PlayLevel.Open(1);
        Assert.False(HintShown());
        PressHint();
        // The first use spends stock: the hint count drops to 0, the amount badge hides and level
        // 1 is marked as hinted.
        Assert.Equal((0, false, true, true), (PrefInfo.GetTotalHint(), Scenes.Get<GameObject>(Ui, "hintAmountPanel").activeSelf, HintShown(), PrefInfo.IsHintUsedForThisLevel(1, GameMode.normal)));
        Ui.Retry();
        Play.Frames(1f);
        // The revealed hint stays shown after a retry, and pressing again on the same level costs
        // neither stock nor an ad.
        Assert.True(HintShown());
        PressHint();
        Assert.Equal((0, true), (IronSource.Agent.rewardedVideosShown, HintShown()));

        Reopen(2);
        PressHint();
        // On level 2 with empty stock, one rewarded video buys the hint and the stock stays at 0.
        Assert.Equal((1, true, 0), (IronSource.Agent.rewardedVideosShown, HintShown(), PrefInfo.GetTotalHint()));
        Play.Frames(1f);
        // A second later the cooldown reads 02:5x, which is under three minutes, and the skip
        // button is drawn with the disabled sprite.
        Assert.Matches(@"^02:5\d$", Labels()[0]);
        Assert.Equal(Labels()[0], Labels()[2]);
        Assert.Equal(("SKIP", "ButtonDisabled"), (Labels()[3], Scenes.Get<Image[]>(HintManager.Instance, "buttonPanels")[1].sprite.name));

        // During the cooldown Hint does nothing; once it is over an ad gives the hint again.
        Reopen(3);
        PressHint();
        Assert.Equal((1, false, true), (IronSource.Agent.rewardedVideosShown, HintShown(), Ui.hintPanel.gameObject.activeSelf));
        Ui.hintPanel.Close();
        // After 170 s the label shows 00:0x, and 10 s later it returns to HINT. From then on a
        // second ad gives the hint again.
        Play.Frames(170f, 0.5f);
        Assert.Matches(@"^00:0\d$", Labels()[1]);
        Play.Frames(10f, 0.5f);
        Assert.Equal("HINT", Labels()[1]);
        PressHint();
        Assert.Equal((2, true), (IronSource.Agent.rewardedVideosShown, HintShown()));
        Play.NoErrors();
    }

    [Fact]
    public void WithNoIronSourceFillAnAdHintComesOnceThroughTheNextAdController()
    {
        // The variable makes the IronSource stub report no fill. The finally block clears it so
        // later tests get ads again.
        Environment.SetEnvironmentVariable("GAME_IRONSOURCE_NO_FILL", "1");
        try
        {
            Boot(_ => PrefInfo.SetTotalHint(0));
            PlayLevel.Open(1);
            int events = FirebaseAnalytics.Events.Count;
            PressHint();
            Assert.Equal((0, true, 0), (IronSource.Agent.rewardedVideosShown, HintShown(), PrefInfo.GetTotalHint()));
            // The hint still comes, with no IronSource video and no stock, and exactly one
            // HINT_LEVEL_ analytics event is logged for it.
            Assert.Single(FirebaseAnalytics.Events.Skip(events), e => e.StartsWith("HINT_LEVEL_"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_IRONSOURCE_NO_FILL", null);
        }
        Play.NoErrors();
    }

    [Fact]
    public void AfterTheGameSceneReloadsOneRewardedVideoGivesOneReward()
    {
        Boot(_ => PrefInfo.SetTotalSkip(0));
        // R reloads the game scene, and 3.5 s later the level opens in the fresh scene.
        Commands.Press(KeyCode.R);
        Play.Frames(3.5f);
        PlayLevel.Open(1);
        Ui.ShowSkipPanel();
        Play.Frames(0.5f);
        Ui.skipPanel.UseSkip();
        Play.Frames(2f);
        // One video means the reward fired once after the reload. A skip finishes the level
        // without marking a hint as used.
        Assert.Equal((1, true, false), (IronSource.Agent.rewardedVideosShown, Ui.result.gameObject.activeSelf, PrefInfo.IsHintUsedForThisLevel(1, GameMode.normal)));
        Play.NoErrors();
    }

    [Fact]
    public void AChallengeDayRevealsOneHintStepPerPaidUseAndScrollsTheCameraToIt()
    {
        using (new TimeServer(DateTime.UtcNow))
        {
            // 161 finished normal levels open the first challenge day, and TimeServer supplies the
            // time it needs.
            Boot(_ => ModeTests.FinishNormal(161));
            MenuController.Instance.RightButton();
            LevelButton day = MenuController.Instance.levelButtonManager.buttons[(int)GameMode.challenge][0];
            Play.Until(() => Scenes.Get<Text>(day, "statusText").text.Contains("READY"));
            day.Select();
            Play.Frames(9f);
            Hint[] steps = Scenes.Get<Hint[]>(GameController.Instance.levelGenerator.selectedLevelMap, "hint");
            Transform camera = CameraShake.Instance.transform;
            // Use 0 spends the stock hint and shows step 0. Use 1 pays with an ad and shows step
            // 1. Use 2 finds every step shown and plays no further ad. The camera is expected
            // within 0.2 units of the last step shown.
            for (int use = 0; use < 3; use++)
            {
                PressHint();
                Play.Frames(2f);
                Assert.Equal((use == 0 ? 0 : 1, true, use > 0, use > 0), (IronSource.Agent.rewardedVideosShown, Scenes.Get<bool>(steps[0], "isShown"),
                    Scenes.Get<bool>(steps[1], "isShown"), PrefInfo.IsHintUsedForThisLevel(1, GameMode.challenge)));
                Assert.InRange(camera.localPosition.y, steps[Math.Min(use, 1)].hintPosition.y - 0.2f, steps[Math.Min(use, 1)].hintPosition.y + 0.2f);
            }
        }
        Play.NoErrors();
    }

    [Fact]
    public void ASkipFromStockFinishesWithoutMedalsThenTheStuckPanelSkipsByAnAd()
    {
        Boot();
        PlayLevel.Open(1);
        Ui.ShowSkipPanel();
        Play.Frames(0.5f);
        Ui.skipPanel.UseSkip();
        Play.Frames(2f);
        // A skip from stock finishes level 1 with zero medals and zero stars saved, and leaves the
        // stock at 0.
        Assert.Equal((0, true, 0, 0), (PrefInfo.GetTotalSkip(), Ui.result.gameObject.activeSelf, PlayLevel.ShownMedals(), PrefInfo.GetTotalStarForLevel(1, GameMode.normal)));
        Assert.True(PrefInfo.IsThisLevelUnlocked(1, GameMode.normal));
        Ui.result.NextLevel();
        Play.Frames(1f);

        // Ten retries on level 2 bring up the stuck panel, which offers a skip by video but no
        // hint by video.
        for (int retry = 0; retry < 10; retry++)
        {
            Ui.Retry();
            Play.Frames(0.3f);
        }
        HintPanel_Stuck stuck = Ui.hintPanel_Stuck;
        Assert.Equal((true, true, false), (stuck.gameObject.activeSelf, Scenes.Get<Image>(stuck, "watchVideoIcon_Skip").gameObject.activeSelf, Scenes.Get<Image>(stuck, "watchVideoIcon_Hint").gameObject.activeSelf));
        stuck.Skip();
        Play.Frames(2f);
        // The video skip finishes level 2, keeps the stock at 0 and starts a skip cooldown shown
        // in label 4.
        Assert.Equal((1, 2, true, 0), (IronSource.Agent.rewardedVideosShown, GameController.Instance.selectedLevelData.level, Ui.result.gameObject.activeSelf, PrefInfo.GetTotalSkip()));
        Assert.True(PrefInfo.IsThisLevelUnlocked(2, GameMode.normal));
        Assert.Matches(@"^02:5\d$", Labels()[4]);
        Play.NoErrors();
    }

    [Fact]
    public void ThreeMedalsOfferAFreeHintByAdAndInterstitialsFollowTheCountAndTheRemoteGap()
    {
        // A saved ad delay of 40 s and 15 finished levels, so level 16 can be reopened many times
        // below.
        Boot(folder =>
        {
            PrefInfo.SetShowAdDelay(40);
            ModeTests.FinishNormal(15);
        });
        PlayLevel.Open(1);
        // Cutting and touching the star finishes level 1 with three medals, which shows the
        // free-hint offer in place of replay.
        PlayLevel.Cut();
        PlayLevel.TouchStar();
        Play.Frames(2f);
        Assert.Equal((true, false), (Ui.result.freeHintButton.activeSelf, Ui.result.replayButton.activeSelf));
        Ui.result.WatchAdFreeHint();
        Play.Frames(1.5f);
        // The ad adds one hint to stock (making 2), moves on to level 2, closes the result and
        // starts the hint cooldown.
        Assert.Equal((1, 2, 2, false), (IronSource.Agent.rewardedVideosShown, PrefInfo.GetTotalHint(), GameController.Instance.selectedLevelData.level, Ui.result.gameObject.activeSelf));
        Assert.Matches(@"^02:5\d$", Labels()[2]);

        // Every level start counts down from 5 (6 after an ad), and an ad needs 40 s (the saved
        // remote show_ad_delay) since the last one or since the start.
        int Opens(int times)
        {
            for (int i = 0; i < times; i++)
            {
                Reopen(16);
            }
            return IronSource.Agent.interstitialsShown;
        }
        // Four starts fall short of the count and of 40 s since startup. After 30 s more, the next
        // start shows the first interstitial.
        Assert.Equal(0, Opens(4));
        Assert.InRange(Time.realtimeSinceStartup, 10f, 30f);
        Play.Frames(30f, 0.5f);
        Assert.Equal(1, Opens(1));
        Play.Frames(41f, 0.5f);
        // After that ad the count is 6, so five starts show nothing and the sixth does.
        Assert.Equal(1, Opens(5));
        Assert.Equal(2, Opens(1));
        // Six more starts reach the count again, but too soon after the last ad. Only after 20 s
        // and then 6 s more has the gap passed, and the next start shows an ad.
        Assert.Equal(2, Opens(6));
        Play.Frames(20f, 0.5f);
        Assert.Equal(2, Opens(1));
        Play.Frames(6f, 0.5f);
        Assert.Equal(3, Opens(1));
        // With ads switched off, no interstitial follows, whatever the count or time.
        PrefInfo.SetAd(false);
        Play.Frames(41f, 0.5f);
        Assert.Equal(3, Opens(7));
        Play.NoErrors();
    }
}
