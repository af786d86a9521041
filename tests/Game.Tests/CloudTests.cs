/*
 * Tests the cloud save and restore, the sharing prompt on the result panel and
 * PrefInfo.SetDataFromSave. The game is driven through Play, and private fields are read with
 * Scenes.Get. SignIn sets the user id and name in environment variables before Play.Boot, and
 * OpenCloudPanel waits until the panel is open, so every cloud action runs for the id u42. The
 * saved data is checked directly in database.json under Application.persistentDataPath. A restore
 * is tested by booting again and copying that file into the new data path. The last test calls
 * PrefInfo without booting, after only Play.NewDataFolder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CloudTests
{
    /// <summary>
    /// Read through Controller.Instance on every access, so it follows whichever controller is
    /// current after another boot.
    /// </summary>
    static MessagePanel Message => Controller.Instance.messagePanel;

    /// <summary>
    /// The cloud panel takes the signed-in id and name from these variables; the first test expects
    /// currentId u42 and the saved userName Ann. They are process-wide and stay set after the test.
    /// </summary>
    static void SignIn()
    {
        Environment.SetEnvironmentVariable("GAME_FB_USER_ID", "u42");
        Environment.SetEnvironmentVariable("GAME_FB_USER_NAME", "Ann");
    }

    /// <summary>
    /// Settings, Save: the connection check and log-in open the cloud panel.
    /// </summary>
    static CloudSavingPanel OpenCloudPanel()
    {
        MenuController.Instance.settings.Active();
        MenuController.Instance.settings.Save();
        Play.Until(() => Controller.Instance.cloudSavingPanel.gameObject.activeSelf);
        return Controller.Instance.cloudSavingPanel;
    }

    [Fact]
    public void SaveThenRestoreIntoAFreshFolderReloadsTheGame()
    {
        SignIn();
        // The using block disposes the TimeServer after both boots and the restore, before
        // NoErrors runs.
        using (new TimeServer(DateTime.UtcNow))
        {
            Play.Boot(folder =>
            {
                // Stars are 4 - level, so levels 1, 2 and 3 get 3, 2 and 1 stars, which is the
                // order expected in levelDatas_Normal.
                for (int level = 1; level <= 3; level++)
                {
                    PrefInfo.SetLevelFinished(level, GameMode.normal);
                    PrefInfo.SetTotalStarForLevel(level, 4 - level, GameMode.normal);
                }
                PrefInfo.SetLevelFinished(1, GameMode.hardest);
                PrefInfo.SetTotalStarForLevel(1, 2, GameMode.hardest);
                PrefInfo.SetLevelHint(1, GameMode.hardest);
                PrefInfo.SetTotalHint(7);
                PrefInfo.SetTotalSkip(4);
                PrefInfo.SetAd(false);
                PrefInfo.SetHardestModePhase(2);
            });
            CloudSavingPanel panel = OpenCloudPanel();
            Assert.Equal("u42", Scenes.Get<string>(panel, "currentId"));
            panel.SaveData();
            string database = Path.Combine(Application.persistentDataPath, "database.json");
            // The database maps each user id to one save, so only the u42 entry is turned back
            // into UserSaveData.
            UserSaveData saved = JsonUtility.FromJson<UserSaveData>(JsonNode.Parse(File.ReadAllText(database))["u42"].ToJsonString());
            Assert.Equal((7, 4, false, 2, "Ann"), (saved.totalHint, saved.totalSkip, saved.isUsingAds, saved.hardestModePhase, saved.userName));
            // nextLevelTime is stored as text and only has to parse as a date here.
            Assert.True(DateTime.TryParse(saved.nextLevelTime, out _));
            Assert.Equal(new[] { 3, 2, 1 }, saved.levelDatas_Normal.Select(l => l.totalStar));
            Assert.True(saved.levelDatas_Hardest.Single().hint);

            // The second boot must give a new persistentDataPath with no database.json in it. The
            // first RetrieveData is expected to fail there, and File.Copy, which does not
            // overwrite, would throw if the file already existed.
            Play.Boot();
            OpenCloudPanel().RetrieveData();
            Assert.Equal("Unable to retrieve data", Scenes.Get<Text>(Message, "body").text);
            Message.Close();
            Play.Frames(0.5f);
            // database still holds the path from the first boot, while persistentDataPath now
            // points at the new folder, so this carries the first save across.
            File.Copy(database, Path.Combine(Application.persistentDataPath, "database.json"));
            OpenCloudPanel().RetrieveData();
            Assert.Equal("RESTORE SUCCESSFUL", Scenes.Get<Text>(Message, "header").text);
            // The fourth value is the star count of hardest level 1, which was set to 2 before
            // saving.
            Assert.Equal((7, 4, false, 2), (PrefInfo.GetTotalHint(), PrefInfo.GetTotalSkip(), PrefInfo.IsUsingAd(), PrefInfo.GetTotalStarForLevel(1, GameMode.hardest)));
            Assert.True(PrefInfo.IsThisLevelUnlocked(3, GameMode.normal) && PrefInfo.IsHintUsedForThisLevel(1, GameMode.hardest));
            Message.Close();
            // After the message closes, the game reloads; with normal levels 1 to 3 restored, the
            // menu offers level 4.
            Play.Frames(4.5f);
            Assert.Contains("(Level 4)", Scenes.Get<Text>(MenuController.Instance, "playButtonText").text);
        }
        Play.NoErrors();
    }

    [Fact]
    public void EveryKthResultFromTheServiceLevelOffersAPromptAndShareRewardsOnce()
    {
        SignIn();
        Play.Boot(folder =>
        {
            PrefInfo.SetFacebookService(true);
            PrefInfo.SetFacebookServiceLevel(5);
            // Service level 5 with frequency 2: the expected results below are no prompt at levels
            // 4 and 5 and a prompt at level 6.
            PrefInfo.SetFacebookServiceFrequent(2);
            // With InviteGame and LikeFanPage preset to 1, only the first of the prompt's panels
            // is expected to be active.
            PlayerPrefs.SetInt("InviteGame", 1);
            PlayerPrefs.SetInt("LikeFanPage", 1);
        });
        ResultPanel result = GameController.Instance.ui.result;
        FacebookPanel prompt = Scenes.Get<FacebookPanel>(result, "fbPanel");
        GameObject[] panels = Scenes.Get<GameObject[]>(prompt, "panels");
        // Makes the level current, activates the result panel and fills it for that level, then
        // reports whether this result opened the prompt.
        bool Shows(int level)
        {
            GameController.Instance.selectedLevelData.level = level;
            result.Active();
            result.SetUp(level, 3);
            return prompt.gameObject.activeSelf;
        }
        Assert.Equal(new[] { false, false, true }, new[] { 4, 5, 6 }.Select(Shows).ToArray());
        Assert.Equal(new[] { true, false, false }, panels.Select(p => p.activeSelf));

        int hints = PrefInfo.GetTotalHint();
        // Choosing the offer grants exactly one hint, shows the thank-you message and closes the
        // prompt. Levels 7 to 10 then must never prompt again, which is the once-only reward.
        prompt.Select();
        Assert.Equal(hints + 1, PrefInfo.GetTotalHint());
        Assert.Equal("THANK YOU", Scenes.Get<Text>(Message, "header").text);
        Assert.False(prompt.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, false, false }, new[] { 7, 8, 9, 10 }.Select(Shows).ToArray());
        Play.NoErrors();
    }

    [Fact]
    public void RestoreKeepsAdsOffFromEitherSideAndFailsOnABadDate()
    {
        Play.NewDataFolder();
        // A date that parses keeps every restore in the first loop succeeding, so only the ad flag
        // changes between rounds.
        UserSaveData save = new UserSaveData { nextLevelTime = DateTime.Now.ToString() };
        // Ads stay on only when both the device and the save have them on; off on either side
        // wins.
        foreach ((bool device, bool saved, bool after) in new[] { (true, true, true), (false, true, false), (true, false, false) })
        {
            PrefInfo.SetAd(device);
            save.isUsingAds = saved;
            Assert.True(PrefInfo.SetDataFromSave(save));
            Assert.Equal(after, PrefInfo.IsUsingAd());
        }
        // CurrentCulture is saved and put back in finally, so the culture switch cannot leak into
        // later code on this thread.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // The date is written under en-US and read under de-DE, where day and month order
            // differ. The restore must still yield 14 March 2031 05:06:07 from text in en-US form.
            save.nextLevelTime = new DateTime(2031, 3, 14, 5, 6, 7).ToString();
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.True(PrefInfo.SetDataFromSave(save));
            Assert.Equal(new DateTime(2031, 3, 14, 5, 6, 7), PrefInfo.GetNextLevelTime(DateTime.Now));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // Level 3 is unlocked before the failing restores; checking it after each one shows that a
        // rejected save leaves this unlock in place.
        PrefInfo.SetLevelFinished(3, GameMode.normal);
        foreach (string bad in new[] { "not a date", "" })
        {
            save.nextLevelTime = bad;
            // Both unparsable text and an empty string make SetDataFromSave return false.
            Assert.False(PrefInfo.SetDataFromSave(save));
            Assert.True(PrefInfo.IsThisLevelUnlocked(3, GameMode.normal));
        }
    }
}
