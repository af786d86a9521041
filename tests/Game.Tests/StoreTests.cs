/*
 * Checks menu features through the booted game: purchases through TestStore, sound and music
 * toggles, the rating dialog, the exit dialog's code panel, the leaderboard, and BackButton's
 * listener list. Header and Escape are shared steps. Several facts first clear static recorders
 * such as Application.OpenedUrls, FirebaseAnalytics.Events and Social.ReportedScores, because
 * those lists outlive a single boot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Purchases, settings, rating, the back key and exit dialog, and the leaderboard.
/// </summary>
public class StoreTests
{
    static string Header()
    {
        return Scenes.Get<Text>(Controller.Instance.messagePanel, "header").text;
    }

    static void Escape()
    {
        // Half a second after the key lets the opened panel settle.
        Commands.Press(KeyCode.Escape);
        Play.Frames(0.5f);
    }

    [Fact]
    public void PurchasesAreRefusedUnpaidAndAPaidRemoveAdsTurnsAdsOff()
    {
        Play.Boot();
        MenuController menu = MenuController.Instance;
        int hints = PrefInfo.GetTotalHint();
        // With TestStore.Paying false both purchases are refused: the hint total, the ad flag and
        // the no-ad button stay unchanged.
        MasterControl.Instance.BuyHint();
        menu.RemoveAds();
        Assert.Equal(hints, PrefInfo.GetTotalHint());
        Assert.True(PrefInfo.IsUsingAd());
        Assert.True(Scenes.Get<GameObject>(menu, "noadButton").activeSelf);
        menu.settings.Active();
        Play.Frames(0.1f);
        menu.settings.Close();
        Play.Frames(0.5f);
        // Paying is static, so finally resets it even if a purchase throws, keeping other tests
        // unpaid.
        TestStore.Paying = true;
        try
        {
            MasterControl.Instance.BuyHint();
            menu.RemoveAds();
        }
        finally
        {
            TestStore.Paying = false;
        }
        // One paid BuyHint adds 15 hints, and the paid RemoveAds turns ads off everywhere checked:
        // both buttons hidden, no interstitial, and the settings ad placement inactive.
        Assert.Equal(hints + 15, PrefInfo.GetTotalHint());
        Assert.False(PrefInfo.IsUsingAd());
        Assert.False(Scenes.Get<GameObject>(menu, "noadButton").activeSelf);
        Assert.False(Scenes.Get<GameObject>(menu, "premiumButton").activeSelf);
        Assert.False(MasterControl.Instance.ShowInterstitialAd());
        Assert.False(menu.settings.GetComponentInChildren<AdsPlacement>(true).gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void SoundAndMusicTogglesGoThroughTheSoundManager()
    {
        Play.Boot();
        Settings settings = MenuController.Instance.settings;
        AudioSource sfx = Scenes.Get<AudioSource>(SoundManager.Instance, "sfxSource");
        AudioSource music = Scenes.Get<AudioSource>(SoundManager.Instance, "musicSource");
        settings.Active();
        settings.Sound();
        // The first Sound call turns sound off, so closing and reopening settings plays nothing
        // more.
        int played = sfx.played.Count;
        settings.Close();
        Play.Frames(0.5f);
        settings.Active();
        Assert.Equal(played, sfx.played.Count);
        settings.Sound();
        // The second call turns it back on and plays soundOn.
        Assert.Equal(SFX.soundOn.ToString(), sfx.played.Last().name);
        Assert.True(music.isPlaying);
        // Music switches the music source between stopped and playing.
        settings.Music();
        Assert.False(music.isPlaying);
        settings.Music();
        Assert.True(music.isPlaying);
        Play.NoErrors();
    }

    [Fact]
    public void FiveStarsGoToTheStoreAndFewerToFeedback()
    {
        Play.Boot();
        Rate rate = Scenes.Get<Rate>(GameController.Instance, "rate");
        rate.Active(false);
        // Losing and regaining focus brings up the rating dialog within half a second, with the
        // Rate pref still 0.
        Engine.SendToAll("OnApplicationFocus", false);
        Engine.SendToAll("OnApplicationFocus", true);
        Play.Frames(0.5f);
        Assert.True(rate.IsActive());
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
        // Two stars give "NOT THAT GOOD" and submitting opens feedback; toggle 1 is reported as
        // FEEDBACK_REVIEW_1.
        rate.SelectStar(2);
        Assert.Equal("NOT THAT GOOD", Scenes.Get<Text>(rate, "rateText").text);
        rate.Submit();
        Assert.True(Scenes.Get<GameObject>(rate, "feedbackPanel").activeSelf);
        Scenes.Get<Toggle[]>(rate, "toggles")[1].isOn = true;
        FirebaseAnalytics.Events.Clear();
        rate.SubmitReview();
        Assert.Equal(new[] { "FEEDBACK_REVIEW_1" }, FirebaseAnalytics.Events.Where(e => e.StartsWith("FEEDBACK")));
        Assert.Equal("SUBMIT COMPLETED", Header());
        Controller.Instance.messagePanel.Close();
        Play.Frames(1f);
        Assert.False(rate.IsActive());

        Application.OpenedUrls.Clear();
        rate.Active(false);
        // SelectStar(4) sends the player to the store link instead of feedback.
        rate.SelectStar(4);
        rate.Submit();
        Assert.Equal(Controller.GetStoreLink(), Assert.Single(Application.OpenedUrls));
        // Thread.Sleep passes real time, not game frames, before focus returns; after that the
        // dialog is closed, Rate is 1 and the thanks message shows.
        Thread.Sleep(2100);
        Engine.SendToAll("OnApplicationFocus", true);
        Play.Frames(0.5f);
        Assert.False(rate.IsActive());
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        Assert.Equal("THANKS FOR RATING", Header());
        Play.NoErrors();
    }

    [Fact]
    public void EscapeOnTheMenuOpensExitWhoseCodePanelTakesOnlyTheRemoteKey()
    {
        // The remote backdoor value ends in "sesame", the key the panel accepts.
        Play.Boot(folder => File.WriteAllText(Path.Combine(folder, "remote_config.json"), "{\"backdoor\": \"Level-4-sesame\"}"));
        Play.Frames(2f);
        Escape();
        Exit exit = Scenes.Get<Exit>(MenuController.Instance, "exit");
        Assert.True(exit.gameObject.activeSelf);
        // Six BackDoorClick calls open the code panel.
        for (int i = 0; i < 6; i++)
        {
            exit.BackDoorClick();
        }
        Assert.True(Scenes.Get<GameObject>(exit, "bdPanel").activeSelf);
        InputField key = Scenes.Get<InputField>(exit, "keyIF");
        key.text = "wrong";
        exit.ActiveBD();
        // A wrong key leaves the normal medal total at 0; the right one raises it to 12 and closes
        // the exit dialog.
        Assert.Equal(0, PrefInfo.GetTotalStar(GameMode.normal));
        key.text = "sesame";
        exit.ActiveBD();
        Play.Frames(0.5f);
        Assert.Equal(12, PrefInfo.GetTotalStar(GameMode.normal));
        Assert.False(exit.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void TheLeaderboardSignsInAndSubmitsTheTotalMedalsOnlineAndSaysOfflineOtherwise()
    {
        // Social's recorded scores and shown count are static, so the list is cleared and the
        // count taken as a baseline.
        Social.ReportedScores.Clear();
        int shown = Social.LeaderboardShownCount;
        MessagePanel message;
        Play.Offline();
        Play.Boot();
        Assert.False(Social.localUser.authenticated);
        // Inside the TimeServer block the leaderboard opens even offline and signed out, reporting
        // 0 for classic_total_medals.
        using (new TimeServer(DateTime.UtcNow))
        {
            MenuController.Instance.ShowLeaderBoard();
            Play.Frames(0.5f);
            Assert.Equal(new KeyValuePair<string, long>("classic_total_medals", 0), Assert.Single(Social.ReportedScores));
            Assert.Equal(shown + 1, Social.LeaderboardShownCount);
            Social.ReportedScores.Clear();
            // The second boot saves 3 and 2 medals for levels 1 and 2 and waits for sign-in; the
            // leaderboard then reports their sum, 5, with no message.
            Play.Boot(folder =>
            {
                PlayerPrefs.SetInt("TotalStar_Level1", 3);
                PlayerPrefs.SetInt("TotalStar_Level2", 2);
            });
            Play.Until(() => Social.localUser.authenticated);
            message = Controller.Instance.messagePanel;
            MenuController.Instance.ShowLeaderBoard();
            Play.Frames(0.5f);
            Assert.Equal(new KeyValuePair<string, long>("classic_total_medals", 5), Assert.Single(Social.ReportedScores));
            Assert.Equal(shown + 2, Social.LeaderboardShownCount);
            Assert.False(message.gameObject.activeSelf);
        }
        // Once the TimeServer is disposed, the leaderboard brings up the message panel's
        // connection panel instead.
        MenuController.Instance.ShowLeaderBoard();
        Play.Until(() => message.gameObject.activeSelf);
        Assert.True(Scenes.Get<GameObject>(message, "connectionPanel").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void BackButtonPushesAFrameLateAndKeepsMenuListeners()
    {
        Play.Boot();
        BackButton back = BackButton.Instance;
        Settings settings = MenuController.Instance.settings;
        // Two SetUp calls in the same frame leave one listener until a frame passes; after it
        // there are three.
        back.SetUp(settings);
        back.SetUp(settings);
        Assert.Single(back.listenners);
        Engine.RunFrame(1f / 60);
        Assert.Equal(3, back.listenners.Count);
        // Setting up the same settings again adds none after the next frame.
        back.SetUp(settings);
        Engine.RunFrame(1f / 60);
        Assert.Equal(3, back.listenners.Count);
        // Three Back calls leave only MenuController.Instance in the list.
        for (int i = 0; i < 3; i++)
        {
            back.Back();
        }
        Assert.Same(MenuController.Instance, back.listenners.Single());
        Play.NoErrors();
    }
}
