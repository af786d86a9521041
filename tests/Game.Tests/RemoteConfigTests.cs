/*
 * Checks that remote config values are applied when fetched from remote_config.json, and that
 * saved values are reapplied on a later boot that has no such file, plus the in-house native ad
 * banner. Config is one JSON object of string values, some of them JSON arrays encoded inside the
 * string, which Play.Boot writes into the fresh data folder. The first fact boots twice and copies
 * only the saved playerprefs.json into the second folder, so AssertSavedValuesApplied checks what
 * survived through saved prefs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RemoteConfigTests
{
    /// <summary>
    /// Every value is a string; the array-valued keys hold a JSON array as escaped text, and
    /// Native_Ad_Key is the second in-house link.
    /// </summary>
    static readonly string Config = "{\"hardest_levels\": \"[\\\"100/200\\\",\\\"3120/5011\\\"]\", \"hardest_unlocked_levels\": \"[\\\"0\\\",\\\"5\\\",\\\"237\\\",\\\"265\\\",\\\"293\\\",\\\"321\\\",\\\"349\\\",\\\"377\\\",\\\"405\\\"]\","
        + " \"lastest_version\": \"90\", \"show_ad_delay\": \"45\", \"facebook_service\": \"OPEN,120,4\", \"Native_Ad_LevelEnabled\": \"7\","
        + " \"Native_Ad_Key\": \"" + Scenes.InHouseLinks[1] + "\", \"player_passed_daily\": \"[\\\"11/22\\\"]\","
        + " \"cloud_save_active\": \"NO\", \"event_mode_unlock\": \"55\", \"premium_pack_sale\": \"30\", \"backdoor\": \"a-b-c\"}";

    static LevelButtonManager Levels => MenuController.Instance.levelButtonManager;

    /// <summary>
    /// Expects hardest_levels and player_passed_daily as the passed-total arrays, the first chapter
    /// lock hidden, the second naming LEVEL 5, and the save button hidden under cloud_save_active
    /// "NO".
    /// </summary>
    static void AssertSavedValuesApplied()
    {
        Assert.Equal(new[] { "100/200", "3120/5011" }, Controller.Instance.hardestPlayerPassedTotal);
        Assert.Equal(new[] { "11/22" }, Controller.Instance.dailyPlayerPassedTotal);
        List<ChapterLockPanel> locks = Scenes.Get<List<ChapterLockPanel>>(Levels, "chapterLockPanels");
        Assert.False(locks[0].gameObject.activeSelf);
        Assert.Contains("LEVEL 5<", Scenes.Get<Text>(locks[1], "text").text);
        Assert.False(Scenes.Get<GameObject>(MenuController.Instance.settings, "saveBtn").activeSelf);
    }

    [Fact]
    public void FetchedKeysAreAppliedAndSavedOnesUsedWithoutTheFile()
    {
        // EVENT_MODE_UNLOCK_LEVEL and bdKey are static, so their values are kept here and restored
        // in finally; otherwise later tests would see 55 and "c".
        string first = null;
        int unlock = Controller.EVENT_MODE_UNLOCK_LEVEL;
        string bdKey = Controller.bdKey;
        try
        {
            // The boot callback also records the first data folder for the second boot.
            Play.Boot(f => File.WriteAllText(Path.Combine(first = f, "remote_config.json"), Config));
            // Three seconds of frames give the fetch time to apply.
            Play.Frames(3f);
            AssertSavedValuesApplied();
            Transform hardest = Scenes.Get<Transform[]>(Levels, "holders")[1];
            Assert.Equal("100/200", Scenes.Get<Text>(hardest.GetComponentInChildren<HardestLevelButton>(true), "playerPassedTotalText").text);
            Assert.Equal(45, PrefInfo.GetShowAdDelay());
            Assert.True(PrefInfo.GetFacebookService());
            Assert.Equal(120, PrefInfo.GetFacebookServiceLevel());
            Assert.Equal(4, PrefInfo.GetFacebookServiceFrequent());
            Assert.Equal(7, PlayerPrefs.GetInt("Native_Ad_LevelEnabled"));
            Assert.Equal("In-house app 2", Play.Find<NativeAdBanner>().GetComponentInChildren<Text>().text);
            Assert.Equal(55, Controller.EVENT_MODE_UNLOCK_LEVEL);
            // Only the last dash-separated part of the backdoor value, "c" of "a-b-c", becomes
            // bdKey, while the full value is saved.
            Assert.Equal("c", Controller.bdKey);
            Assert.Equal("a-b-c", PlayerPrefs.GetString("BackDoorKey"));
            Assert.Equal("30%", Scenes.Get<Text[]>(SaleManagement.Instance, "salePremiumTexts")[0].text);
            Assert.True(Scenes.Get<GameObject[]>(SaleManagement.Instance, "salePremiumObjs")[0].activeSelf);

            upgradePanel update = Play.Find<upgradePanel>();
            Application.OpenedUrls.Clear();
            // lastest_version brings up the update panel, whose TryNow opens exactly one link, the
            // store link.
            update.TryNow();
            Assert.Equal(Controller.storeLink, Assert.Single(Application.OpenedUrls));
            // A new fetch hides the panel within one second.
            FireBaseManager.Instance.FetchData();
            Play.Frames(1f);
            Assert.False(update.gameObject.activeSelf);

            // Saving writes playerprefs.json, the only file copied into the second boot's folder.
            PlayerPrefs.Save();
            Play.Boot(f => File.Copy(Path.Combine(first, "playerprefs.json"), Path.Combine(f, "playerprefs.json")));
            Play.Frames(3f);
            AssertSavedValuesApplied();
            // Without the config file no update panel appears, while the saved native ad key still
            // shows its banner.
            Assert.False(Play.Find<upgradePanel>());
            Assert.Equal("In-house app 2", Play.Find<NativeAdBanner>().GetComponentInChildren<Text>().text);
            Play.NoErrors();
        }
        finally
        {
            Controller.EVENT_MODE_UNLOCK_LEVEL = unlock;
            Controller.bdKey = bdKey;
        }
    }

    /// <summary>
    /// An unknown package key leaves the ads manager uninitialised with no banner; a key from
    /// Scenes.InHouseLinks shows its banner, saves the key as LastNativeAd_Key, and selecting the
    /// banner opens that link.
    /// </summary>
    [Fact]
    public void AKnownKeyShowsTheBannerThatOpensItsLink()
    {
        Play.Boot();
        Play.Frames(3f);
        Application.OpenedUrls.Clear();
        NativeAdsManager ads = NativeAdsManager.Instance;
        ads.SetUp("com.example.unknown");
        Assert.False(ads.isInit);
        Assert.Null(Play.Find<NativeAdBanner>());

        ads.SetUp(Scenes.InHouseLinks[0]);
        NativeAdBanner banner = Play.Find<NativeAdBanner>();
        Assert.Equal("In-house app 1", banner.GetComponentInChildren<Text>().text);
        Assert.Equal(Scenes.InHouseLinks[0], PlayerPrefs.GetString("LastNativeAd_Key"));
        banner.Select();
        Assert.Equal(Scenes.InHouseLinks[0], Assert.Single(Application.OpenedUrls));
        Play.NoErrors();
    }
}
