/*
 * Checks PrefInfo's saved medals and level progress, Controller.GetValue's fallback, and the level
 * chain from DataLoader, each on a fresh data folder without booting the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void MedalsOnlyRiseAndCountPerChapterAndMode()
    {
        Play.NewDataFolder();
        PrefInfo.SetTotalStarForLevel(30, 2, GameMode.normal);
        // A lower count is ignored: after 2 then 1, level 30 keeps 2.
        PrefInfo.SetTotalStarForLevel(30, 1, GameMode.normal);
        Assert.Equal(2, PrefInfo.GetTotalStarForLevel(30, GameMode.normal));
        PrefInfo.SetTotalStarForLevel(30, 3, GameMode.normal);
        PrefInfo.SetTotalStarForLevel(56, 2, GameMode.normal);
        PrefInfo.SetTotalStarForLevel(57, 1, GameMode.normal);
        PrefInfo.SetTotalStarForLevel(7, 3, GameMode.hardest);
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(30, GameMode.normal));
        // Levels 30 and 56 count in normal chapter 2 (3 + 2 = 5) and level 57 falls outside it,
        // while the mode total is 3 + 2 + 1 = 6; hardest level 7 counts only in hardest.
        Assert.Equal(0, PrefInfo.GetTotalStarForChapter(1, GameMode.normal));
        Assert.Equal(5, PrefInfo.GetTotalStarForChapter(2, GameMode.normal));
        Assert.Equal(6, PrefInfo.GetTotalStar(GameMode.normal));
        Assert.Equal(3, PrefInfo.GetTotalStarForChapter(2, GameMode.hardest));
        Assert.Equal(3, PrefInfo.GetTotalStar(GameMode.hardest));
    }

    [Fact]
    public void FinishedAndUnlockedLevelsAreKeptPerMode()
    {
        Play.NewDataFolder();
        PrefInfo.SetLevelFinished(5, GameMode.hardest);
        PrefInfo.SetTotalUnlockedLevel(9, GameMode.challenge);
        Assert.True(PrefInfo.IsThisLevelUnlocked(5, GameMode.hardest));
        Assert.False(PrefInfo.IsThisLevelUnlocked(5, GameMode.normal));
        // Level 0 counts as unlocked in normal mode but not in hardest.
        Assert.True(PrefInfo.IsThisLevelUnlocked(0, GameMode.normal));
        Assert.False(PrefInfo.IsThisLevelUnlocked(0, GameMode.hardest));
        Assert.Equal(1, PrefInfo.GetTotalFinishedLevel(GameMode.hardest));
        Assert.Equal(0, PrefInfo.GetTotalFinishedLevel(GameMode.normal));
        Assert.Equal(9, PrefInfo.GetTotalUnlockedLevel(GameMode.challenge));
        Assert.Equal(0, PrefInfo.GetTotalUnlockedLevel(GameMode.normal));
    }

    [Fact]
    public void GetValueFallsBackToTheDefaultOnce()
    {
        // A valid array comes back parsed; a bad value falls back to the default, and a bad
        // default gives an empty result rather than another try.
        Assert.Equal(new[] { "1", "2" }, Controller.GetValue("[\"1\",\"2\"]", "[\"3\"]"));
        Assert.Equal(new[] { "3" }, Controller.GetValue("{bad", "[\"3\"]"));
        Assert.Empty(Controller.GetValue("{bad", "also bad"));
    }

    [Fact]
    public void LevelsChainInOrderAndEachModeHasItsCount()
    {
        Play.NewDataFolder();
        Data[] data = new GameObject("Loader").AddComponent<DataLoader>().Load();
        // Counts are per data entry in order; entry 1 is hardest with 54 levels and entry 4 has
        // none.
        Assert.Equal(new[] { 700, 54, 26, 32, 0, 32, 32 }, data.Select(d => d.Count()));
        // Levels link through next; the last has none, and a level past the end comes back null.
        Assert.Same(data[1].Get(2), data[1].Get(1).next);
        Assert.Equal(GameMode.hardest, data[1].Get(54).mode);
        Assert.Null(data[1].Get(54).next);
        Assert.Null(data[1].Get(55));
    }
}
