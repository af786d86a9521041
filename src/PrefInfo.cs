/*
 * Stores player progress and settings in Unity PlayerPrefs through static getter and setter pairs,
 * where each pair shares one string key. Per-level keys for the normal mode use a bare key such as
 * "Finish_Level" + level. Other modes insert modeName[(int)mode] into the key, so every GameMode
 * value used must be a valid index into that array. SetDataFromSave wipes all prefs and rebuilds
 * them from a UserSaveData, using the same setters the game calls during play. Totals such as
 * GetTotalStar and GetTotalFinishedLevel are worked out by looping over per-level keys, with level
 * and chapter counts taken from Controller.
 */
using System;
using System.Globalization;
using UnityEngine;

public class PrefInfo
{
    /// <summary>
    /// Indexed by (int)mode. Entry 0 is empty, so keys that always include the mode name (free
    /// hint, multiple hint, TotalUnlockedLevel) end with a bare underscore or nothing in normal
    /// mode, e.g. "Did_Received_FreeHint_Level5_".
    /// </summary>
    public static string[] modeName = new string[] {
        "",//normal
        "Hardest",//hardest
        "Daily",//daily - challenge mode
        "Halloween",//halloween
        "Ocean",//ocean
        "Christmas",//Christmas
        "Easter"//Easter
    };
    public static PrefInfo Instance;
    /// <summary>
    /// Creates the instance lazily on first call. PrefInfo has no instance fields, so the instance
    /// carries no state of its own.
    /// </summary>
    public static PrefInfo GetInstance()
    {
        if (Instance == null)
        {
            Instance = new PrefInfo();
        }
        return Instance;
    }
    public static GameMode GetSelectedEvent()
    {
        // With no stored value, this returns the GameMode whose underlying value is 0.
        return (GameMode)PlayerPrefs.GetInt("SelectedEvent", 0);
    }
    public static void SetSelectedEvent(GameMode mode)
    {
        PlayerPrefs.SetInt("SelectedEvent", (int)mode);
    }
    /// <summary>
    /// Replaces all local prefs with the contents of data. Returns true, or logs the exception and
    /// returns false if anything outside the per-mode blocks throws.
    /// </summary>
    public static bool SetDataFromSave(UserSaveData data)
    {
        try
        {
            // The ads flag is read before DeleteAll erases it, so that a local ads-off setting can
            // be written back afterwards.
            bool usingAd = IsUsingAd();
            // ParseTime throws on unreadable text. This happens before DeleteAll, so a bad time
            // string aborts the restore and leaves the existing prefs untouched.
            DateTime nextLevelTime = ParseTime(data.nextLevelTime);

            PlayerPrefs.DeleteAll();

            PlayerPrefs.SetInt("DidShowTutorial", 1);

            SetTotalHint(data.totalHint);
            SetTotalSkip(data.totalSkip);

            // Ads stay at their default of on unless the save or the previous local state had them
            // off. This method only ever writes the flag as false.
            if (data.isUsingAds == false)
            {
                SetAd(data.isUsingAds);
            }
            if (usingAd == false)
            {
                SetAd(usingAd);
            }

            SetNextLevelTime(nextLevelTime);
            SetHardestModePhase(data.hardestModePhase);
            if (data.didReceiveXMasPresent == true)
            {
                PlayerPrefs.SetInt("DidReceiveChristMasPresent", 1);
            }
            // The loop is inclusive, so phase 2 marks the notification keys for phases 0, 1 and 2.
            for (int i = 0; i <= data.hardestModePhase; i++)
            {
                PlayerPrefs.SetInt("DidShowHardestModeNotification_AtPhase_" + i, 1);
            }

            //Normal Event
            GameMode mode = GameMode.normal;
            // Each mode is restored in its own try block. A null or malformed array skips only the
            // rest of that mode, and entries already written before the exception stay in place.
            try
            {

                for (int i = 0; i < data.levelDatas_Normal.Length; i++)
                {
                    LevelSaveData info = data.levelDatas_Normal[i];
                    SetLevelFinished(info.level, mode);
                    SetTotalStarForLevel(info.level, info.totalStar, mode);
                    if (info.hint == true)
                    {
                        SetLevelHint(info.level, mode);
                    }
                }
                // The selected level becomes the number of saved entries; for example, 12 normal
                // entries select level 12.
                SetSelectedLevel(data.levelDatas_Normal.Length, mode);
            }
            catch
            {

            }
            //hardest event
            mode = GameMode.hardest;
            try
            {
                for (int i = 0; i < data.levelDatas_Hardest.Length; i++)
                {
                    LevelSaveData info = data.levelDatas_Hardest[i];
                    SetLevelFinished(info.level, mode);
                    SetTotalStarForLevel(info.level, info.totalStar, mode);
                    if (info.hint == true)
                    {
                        SetLevelHint(info.level, mode);
                    }
                }
                SetSelectedLevel(data.levelDatas_Hardest.Length, mode);
            }
            catch
            {

            }
            //daily event
            try
            {
                mode = GameMode.challenge;
                for (int i = 0; i < data.levelDatas_Daily.Length; i++)
                {
                    LevelSaveData info = data.levelDatas_Daily[i];
                    SetLevelFinished(info.level, mode);
                    SetTotalStarForLevel(info.level, info.totalStar, mode);
                    if (info.hint == true)
                    {
                        SetLevelHint(info.level, mode);
                    }
                    if (info.didReceiveFreeHint == true)
                    {
                        SetReceivedFreeHint(info.level, mode);
                    }
                    // Daily entries also restore the free-hint flag and the multipleHint index,
                    // which the other modes do not save.
                    SetLevelSingleHint(info.level, mode, info.multipleHint);
                }
                SetSelectedLevel(data.levelDatas_Daily.Length, mode);
            }
            catch
            {

            }
            //halloween Event
            try
            {
                mode = GameMode.halloween;
                for (int i = 0; i < data.levelDatas_Halloween.Length; i++)
                {
                    LevelSaveData info = data.levelDatas_Halloween[i];
                    SetLevelFinished(info.level, mode);
                    SetTotalStarForLevel(info.level, info.totalStar, mode);
                    if (info.hint == true)
                    {
                        SetLevelHint(info.level, mode);
                    }
                }
                SetSelectedLevel(data.levelDatas_Halloween.Length, mode);
            }
            catch
            {

            }
            return true;
        }
        catch(Exception ex)
        {
            Debug.Log(ex.ToString());
            return false;
        }
    }
    /// <summary>
    /// On first use, stores now plus Controller.dailyWaitTime hours. After that branch the key
    /// always exists, so the default passed to GetString is not used.
    /// </summary>
    public static DateTime GetNextLevelTime(DateTime now)
    {
        if (PlayerPrefs.HasKey("Next_Level_Time") == false)
        {
            SetNextLevelTime(now.AddHours(Controller.dailyWaitTime));
        }
        return ParseTime(PlayerPrefs.GetString("Next_Level_Time", now.AddHours(Controller.dailyWaitTime).ToString("o")));
    }
    public static DateTime SetNextLevelTime(DateTime time)
    {
        // The round-trip "o" format keeps the DateTimeKind and full tick precision, so ParseTime
        // reads back exactly the same instant.
        PlayerPrefs.SetString("Next_Level_Time", time.ToString("o"));
        return time;
    }
    private static DateTime ParseTime(string time)
    {
        DateTime parsed;
        // Tries the round-trip format first, then a parse with the current culture. If both fail,
        // the invariant-culture Parse throws FormatException instead of returning a default date.
        if (DateTime.TryParseExact(time, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out parsed) || DateTime.TryParse(time, out parsed))
        {
            return parsed;
        }
        return DateTime.Parse(time, CultureInfo.InvariantCulture);
    }
    #region FacebookService
    public static DateTime GetLastLevelTime()
    {
        if (PlayerPrefs.HasKey("Last_Level_Time") == false)
        {
            // Uses the same first-use pattern as GetNextLevelTime, but the time comes from
            // MasterControl.Instance.GetTime().
            SetLastLevelTime(MasterControl.Instance.GetTime());
        }
        return ParseTime(PlayerPrefs.GetString("Last_Level_Time", MasterControl.Instance.GetTime().ToString("o")));
    }
    public static void SetLastLevelTime(DateTime time)
    {
        PlayerPrefs.SetString("Last_Level_Time", time.ToString("o"));
    }
    public static void SetFacebookService(bool state)
    {
        PlayerPrefs.SetInt("FACEBOOK_SERVICE", state == true ? 1 : 0);
    }
    public static bool GetFacebookService()
    {
        // The default of 1 means enabled until SetFacebookService(false) runs. Any stored value
        // other than 1 reads as false.
        if (PlayerPrefs.GetInt("FACEBOOK_SERVICE", 1) != 1)
        {
            return false;
        }
        return true;
    }
    public static void SetReceivedFreeHint(int level, GameMode mode)
    {
        PlayerPrefs.SetInt("Did_Received_FreeHint_Level" + level + "_" + modeName[(int)mode], 1);
    }
    public static bool GetReceivedFreeHint(int level, GameMode mode)
    {
        if (PlayerPrefs.GetInt("Did_Received_FreeHint_Level" + level + "_" + modeName[(int)mode], 0) != 1)
        {
            return false;
        }

        return true;
    }
    public static void SetFacebookServiceLevel(int level)
    {
        PlayerPrefs.SetInt("FACEBOOK_SERVICE_LEVEL", level);
    }
    public static int GetFacebookServiceLevel()
    {
        // These three defaults apply until the matching setter stores a value.
        return PlayerPrefs.GetInt("FACEBOOK_SERVICE_LEVEL", 300);
    }
    public static void SetFacebookServiceFrequent(int time)
    {
        PlayerPrefs.SetInt("FACEBOOK_SERVICE_FREQUENT", time);
    }
    public static int GetFacebookServiceFrequent()
    {
        return PlayerPrefs.GetInt("FACEBOOK_SERVICE_FREQUENT", 10);
    }
    public static void SetShowAdDelay(int delay)
    {
        PlayerPrefs.SetInt("Show_Ad_Delay", delay);
    }
    public static int GetShowAdDelay()
    {
        return PlayerPrefs.GetInt("Show_Ad_Delay", 30);
    }
    public static void SetRemindUpdate(int code)
    {
        // Keeps one flag per code, so each code is remembered separately.
        PlayerPrefs.SetInt("RemindUpdate_Version_" + code, 1);
    }
    public static bool GetRemindUpdate(int code)
    {
        if (PlayerPrefs.GetInt("RemindUpdate_Version_" + code, 0) != 1)
        {
            return false;
        }
        return true;
    }

    public static string GetLastPlayerPassedData()
    {
        try
        {
            // The default argument Controller.Instance.json is evaluated even when a value is
            // stored. If that access throws, the catch returns the built-in array regardless of
            // what is saved.
            return PlayerPrefs.GetString("Last_Player_Passed_Data", Controller.Instance.json);
        }
        catch
        {
            return "[\"4892/5923\",\"5092/5868\",\"4002/4218\",\"3523/3823\",\"3124/3312\",\"2894/3012\",\"2577/2787\",\"2198/2324\",\"1856/1923\",\"1576/1728\",\"1354/1467\",\"1022/1289\"]";
        }

    }
    public static void SetLastPlayerPassedData(string json)
    {
        // Strings of five characters or fewer, such as "[]", are ignored so they never overwrite a
        // stored value. A null json throws.
        if (json.Length > 5)
        {
            PlayerPrefs.SetString("Last_Player_Passed_Data", json);
        }
    }

    public static string GetLastPlayerPassedData_Daily()
    {
        try
        {
            // Same pattern as GetLastPlayerPassedData, using its own key and
            // Controller.Instance.json_daily as the default.
            return PlayerPrefs.GetString("Last_Player_Passed_Data_Daily", Controller.Instance.json_daily);
        }
        catch
        {
            return "[\"4892/5923\",\"5092/5868\",\"4002/4218\",\"3523/3823\",\"3124/3312\",\"2894/3012\",\"2577/2787\",\"2198/2324\",\"1856/1923\",\"1576/1728\",\"1354/1467\",\"1022/1289\"]";
        }
    }
    public static void SetLastPlayerPassedData_Daily(string json)
    {
        if (json.Length > 5)
        {
            PlayerPrefs.SetString("Last_Player_Passed_Data_Daily", json);
        }
    }

    public static string GetLastUnlockedLevelsData()
    {
        try
        {
            // Same pattern again, with Controller.Instance.defaultUnlockedLevelsJson as the
            // default and its own built-in fallback array.
            return PlayerPrefs.GetString("Last_Unlocked_Levels_Data", Controller.Instance.defaultUnlockedLevelsJson);
        }
        catch
        {
            return "[\"181\",\"209\",\"237\",\"265\",\"293\",\"321\",\"349\",\"377\",\"405\"]";
        }

    }
    public static void SetLastUnlockedLevelsData(string json)
    {
        if (json.Length > 5)
        {
            PlayerPrefs.SetString("Last_Unlocked_Levels_Data", json);
        }
    }
    #endregion
    #region Normal
    public static bool IsUsingAd()
    {
        // Ads count as on unless the stored value is something other than 1.
        if (PlayerPrefs.GetInt("Ads", 1) != 1)
        {
            return false;
        }
        return true;
    }
    public static void SetAd(bool use)
    {
        PlayerPrefs.SetInt("Ads", use == true ? 1 : 0);
    }
    public static int GetHardestModePhase()
    {
        return PlayerPrefs.GetInt("Hardest_Mode_Phase", 0);
    }
    public static void SetHardestModePhase(int phase)
    {
        PlayerPrefs.SetInt("Hardest_Mode_Phase", phase);
    }
    public static bool IsHardestModeUnlocked(int id)
    {
        // Unlocks when the number of finished normal levels reaches the threshold in
        // Controller.hardestModeUnlockedLevels[id]. id must be a valid index into that array.
        return GetTotalFinishedLevel(GameMode.normal) >= Controller.hardestModeUnlockedLevels[id];
    }
    public static void SetLevelHint(int level, GameMode mode)
    {
        // Normal-mode hint keys leave out the mode name, unlike all other modes.
        if (mode.Equals(GameMode.normal))
        {
            PlayerPrefs.SetInt("Hint_Level" + level, 1);
        }
        else
        {
            PlayerPrefs.SetInt("Hint_" + modeName[(int)mode] + "_Level" + level, 1);
        }
    }
    public static int SetLevelSingleHint(int level, GameMode mode, int index)
    {
        // Returns index so callers can store and use the value in one expression.
        // GetLevelSingleHint returns -1 when nothing has been stored.
        PlayerPrefs.SetInt("Multiple_Hint_" + modeName[(int)mode] + "_Level" + level, index);
        return index;
    }
    public static int GetLevelSingleHint(int level, GameMode mode)
    {
        return PlayerPrefs.GetInt("Multiple_Hint_" + modeName[(int)mode] + "_Level" + level, -1);
    }
    public static bool IsHintUsedForThisLevel(int level, GameMode mode)
    {
        // Controller.TEST_MODE_HINT makes every level count as hinted.
        if (Controller.TEST_MODE_HINT)
        {
            return true;
        }
        if (mode.Equals(GameMode.normal))
        {
            //is tut
            for (int i = 0; i < Controller.Instance.tutorialLevelList.Count; i++)
            {
                if (level == Controller.Instance.tutorialLevelList[i])
                {
                    return true;
                }
            }
            if (PlayerPrefs.GetInt("Hint_Level" + level, 0) != 1)
            {
                return false;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Hint_" + modeName[(int)mode] + "_Level" + level, 0) != 1)
            {
                return false;
            }
        }
        return true;
    }
    public static int GetTotalHint()
    {
        // A fresh install starts with one hint; GetTotalSkip likewise defaults to one skip.
        return PlayerPrefs.GetInt("TotalHint", 1);
    }
    public static void SetTotalHint(int total)
    {
        PlayerPrefs.SetInt("TotalHint", total);
    }
    public static int GetTotalSkip()
    {
        return PlayerPrefs.GetInt("TotalSkip", 1);
    }
    public static int GetTotalFinishedLevel(GameMode mode)
    {
        int count = 0;
        // Counts levels 1 to GetTotalLevel(mode) whose finish flag is set. With
        // Controller.TEST_MODE on, every level counts, so the result equals GetTotalLevel(mode).
        for (int i = 1; i <= Controller.GetTotalLevel(mode); i++)
        {
            if (IsThisLevelUnlocked(i, mode))
            {
                count++;
            }
        }
        return count;
    }
    public static void SetTotalSkip(int total)
    {

        PlayerPrefs.SetInt("TotalSkip", total);
    }
    public static bool IsThisLevelUnlocked(int level, GameMode mode)
    {
        if(Controller.TEST_MODE == true)
        {
            return true;
        }
        if (mode.Equals(GameMode.normal))
        {
            // Level 0 is treated as finished only in normal mode; the other modes have no such
            // exception.
            if (level == 0)
            {
                return true;
            }
            if (PlayerPrefs.GetInt("Finish_Level" + level, 0) != 1)
            {
                return false;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Finish_" + modeName[(int)mode] + "_Level" + level, 0) != 1)
            {
                return false;
            }
        }
        return true;
    }
    public static int GetTotalStarForLevel(int level, GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
        {
            // With no default argument, a level that has never been scored returns 0 stars.
            return PlayerPrefs.GetInt("TotalStar_Level" + level);
        }
        else
        {
            return PlayerPrefs.GetInt("TotalStar_" + modeName[(int)mode] + "_Level" + level);
        }
    }
    public static int GetTotalStarForChapter(int chapter, GameMode mode)
    {
        int total = 0;
        for (int i = 1; i <= Controller.GetTotalLevelPerChapter(mode); i++)
        {
            // Chapters are 1-based blocks of consecutive levels. For example, with 20 levels per
            // chapter, chapter 2 sums levels 21 to 40.
            total += GetTotalStarForLevel((chapter - 1) * Controller.GetTotalLevelPerChapter(mode) + i, mode);
        }
        return total;
    }
    public static int GetTotalStar(GameMode mode)
    {
        int total = 0;
        // Sums the stars of chapters 1 to GetTotalChapter(mode).
        for (int i = 1; i <= Controller.GetTotalChapter(mode); i++)
        {
            total += GetTotalStarForChapter(i, mode);
        }
        return total;
    }
    public static void SetSelectedLevel(int level, GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
        {
            PlayerPrefs.SetInt("SelectedLevel", level);
        }
        else
        {
            PlayerPrefs.SetInt("Selected" + modeName[(int)mode] + "Level", level);
        }
    }
    public static int GetSelectedLevel(GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
        {
            // Defaults to level 1 when nothing has been selected yet, in every mode.
            return PlayerPrefs.GetInt("SelectedLevel", 1);
        }
        else
        {
            return PlayerPrefs.GetInt("Selected" + modeName[(int)mode] + "Level", 1);
        }
    }
    public static void SetLevelFinished(int level, GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
        {
            PlayerPrefs.SetInt("Finish_Level" + level, 1);
        }
        else
        {
            PlayerPrefs.SetInt("Finish_" + modeName[(int)mode] + "_Level" + level, 1);
        }
    }
    public static void SetTotalStarForLevel(int level, int total, GameMode mode)
    {
        // Only ever raises the stored star count. A replay with equal or fewer stars leaves the
        // best score unchanged.
        if (GetTotalStarForLevel(level, mode) < total)
        {
            if (mode.Equals(GameMode.normal))
            {
                PlayerPrefs.SetInt("TotalStar_Level" + level, total);
            }
            else
            {
                PlayerPrefs.SetInt("TotalStar_" + modeName[(int)mode] + "_Level" + level, total);
            }
        }
    }
    public static void SetTotalUnlockedLevel(int total, GameMode mode)
    {
        // Always uses modeName, so the normal-mode key is just "TotalUnlockedLevel_".
        PlayerPrefs.SetInt("TotalUnlockedLevel_" + modeName[(int)mode], total);
    }
    public static int GetTotalUnlockedLevel(GameMode mode)
    {
        return PlayerPrefs.GetInt("TotalUnlockedLevel_" + modeName[(int)mode], 0);
    }
    #endregion
}
