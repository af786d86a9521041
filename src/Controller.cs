/*
 * Acts as the app-wide entry point, reached through the static Instance, and switches the screen
 * between the menu and a level. On start it loads the hardest-mode unlock list and the
 * player-passed counts from saved JSON, falling back to the inspector defaults. It then syncs
 * per-mode unlock totals, checks the app identifier, shows the menu and sets up the daily
 * challenge. ActiveGame gates event and challenge modes behind normal-mode progress before handing
 * the level to PrepareGame, and PrepareMenu tears the level down again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataSheetLabRunTime;
using LitJson;
using System;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;

public class Controller : MonoBehaviour
{
    /// <summary>
    /// The three count tables share one index, the integer value of GameMode. The Get* helpers
    /// below return 0 for any index past the seven entries.
    /// </summary>
    public static int[] totalLevelPerChapterList = new int[7] { 28, 6, 26, 16, 0 ,16 , 16 };
    public static int[] totalChapterList = new int[7] { 25, 9, 1, 2, 0, 2 , 2 };
    public static int[] totalLevelList = new int[7] { 700, 54, 26, 32, 0, 32, 32};
    public static string[] chapterNames = new string[7] { "NORMAL", "HARDEST", "DAILY", "HALLOWEEN" , "OCEAN", "CHRISTMAS" , "VALENTINE"};

    public static int TOTAL_MODE = 7;
    /// <summary>
    /// ActiveGame opens event modes only when more than EVENT_MODE_UNLOCK_LEVEL - 1 normal levels
    /// are unlocked.
    /// </summary>
    public static int EVENT_MODE_UNLOCK_LEVEL = 161;

    /// <summary>
    /// Hours between daily challenge days, added to the fetched time in
    /// DailyChallengeManager.UnlockLevel.
    /// </summary>
    public static double dailyWaitTime = 24;
    /// <summary>
    /// Reminder delay in minutes, as used by ActiveGame; 4320 minutes is three days.
    /// </summary>
    public static double remindPlayTime = Double.Parse("4320");
    /// <summary>
    /// These are indices into backGroundColors and themeMaterials for the non-normal modes. Both
    /// arrays need at least 41 entries for index 40 to resolve.
    /// </summary>
    public static int hardestModeID = 35;
    public static int dailyModeID = 36;
    public static int halloweenModeID = 37;
    public static int christmasID = 38; 
    public static int valentineId = 40;


    public List<String> hardestPlayerPassedTotal = new List<String>();
    public List<String> dailyPlayerPassedTotal = new List<String>();
    public List<int> tutorialLevelList = new List<int>();

    /// <summary>
    /// Filled from JSON by SetHardestLevelModeUnlockedLevel during DelayStart and read per id with
    /// a 10000 fallback.
    /// </summary>
    public static List<int> hardestModeUnlockedLevels = new List<int>();

    public static string storeLink = "https://play.google.com/store/apps/details?id=com.cyvabex.lorvavik.cutsharpn";

    public static string storeLink_IOS = "https://play.google.com/store/apps/details?id=com.cyvabex.lorvavik.cutsharpn";

    public static string fanpageLink = "https://www.facebook.com";

    public string json;
    public string json_daily;

    public string defaultUnlockedLevelsJson;

    public static int versionCode = 85;

    public static bool TEST_MODE = false;
    public static bool TEST_MODE_HINT = false;
    public static bool TEST_FUNCTION_MODE = false;
    public static string bdKey = "YOUR_BD_KEY";

    /// <summary>
    /// Three rows of five phrases each, ordered from the discouraging row to the praising row.
    /// </summary>
    public static string[,] congratTexts = new string[3, 5]
    {
        {"You can do it better", "OK, Try again", "C'mon man", "Really?", "Not that good"},
        {"Pretty good", "Just a little more", "Try harder", "Nice", "Good good" },
      {"Very Niceee", "Good job", "Awesome", "Keep it up", "Nice Cut" }
    };

    public Material[] themeMaterials;
    public Color[] themeMedalColors;

    public Color[] backGroundColors;

    public static Controller Instance { get; set; }

    [SerializeField]
    public MenuController menuController;
    [SerializeField]
    public GameController gameController;

    public MessagePanel messagePanel;

    public GameObject title;

    public PremiumPanel premiumPanel;

    public GameMode currentGameMode;

    public DailyChallengeManager dailyChallengeManager;

    public CloudSavingPanel cloudSavingPanel;

    public PresentBox presentBox;
    public PresentBox presentBoxMenu;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        // Assigned in Awake, so it is set before this object's Start. DailyChallengeLevelButton
        // and DailyChallengeManager read it.
        Instance = this;
    }

    private void Start()
    {
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// Shows the title, then loads state in a fixed order: saved progress, unlock totals, the menu,
    /// and finally the daily challenge setup, which reads the menu's level buttons.
    /// </summary>
    IEnumerator DelayStart()
    {
        title.active = true;
        yield return new WaitForSeconds(0.05f);

        // A failure in either load is only logged, so the menu still opens. A non-numeric entry
        // leaves hardestModeUnlockedLevels holding only the values parsed before it.
        try
        {
            SetHardestLevelModeUnlockedLevel(GetValue(PrefInfo.GetLastUnlockedLevelsData(), defaultUnlockedLevelsJson));
            SetUpPlayerPassedData(PrefInfo.GetLastPlayerPassedData());
        }
        catch
        {
            Debug.Log("LOI 2412412512");
        }
        yield return null;



        FetchTotalUnlockedLevel();
        // On an identifier mismatch the store is opened, but menu setup still continues.
        if (!CheckBundleId())
        {
            MasterControl.Instance.ToStore();
        }
        PrepareMenu(true);
        yield return null;

        dailyChallengeManager.SetUp();
    }

    /// <summary>
    /// For each of the seven modes 0 to 6, copies the finished-level count into the unlocked-level
    /// count.
    /// </summary>
    public void FetchTotalUnlockedLevel()
    {
       

        for (int i = 0; i < TOTAL_MODE; i++)
        {
            GameMode mode = (GameMode)i;
            PrefInfo.SetTotalUnlockedLevel(PrefInfo.GetTotalFinishedLevel(mode), mode);
        }
    }

    /// <summary>
    /// Compares the lowercased app identifier with a fixed package id, so only differences in case
    /// are tolerated.
    /// </summary>
    public bool CheckBundleId()
    {
        return Application.identifier.ToLower().Equals("com.cyvabex.lorvavik.cutsharpn");
    }

    /// <summary>
    /// Picks menu music from the currently selected mode and falls back to the main theme if that
    /// lookup throws. It then rebuilds the menu and hides and clears the game view.
    /// </summary>
    public void PrepareMenu(bool first = false)
    {
        try
        {
            if (MenuController.Instance.currentSelectedMode.Equals(GameMode.halloween))
            {
                SoundManager.Instance.PlayMusic(SFX.halloweenTheme);
            }
            else if (MenuController.Instance.currentSelectedMode.Equals(GameMode.christmas))
            {
                SoundManager.Instance.PlayMusic(SFX.jinglebell);
            } else if (MenuController.Instance.currentSelectedMode.Equals(GameMode.valentine))
            {
                SoundManager.Instance.PlayMusic(SFX.valentineTheme);
            }
            else
            {
                SoundManager.Instance.PlayMusic(SFX.theme);
            }
        }
        catch
        {
            SoundManager.Instance.PlayMusic(SFX.theme);
        }
        


        menuController.Clean();
        menuController.Show();
        menuController.SetUp();

        gameController.ui.Hide();
        gameController.Hide();
        // A failure while clearing the game is only logged, so the menu stays usable.
        try
        {
            gameController.Clean();
        }
        catch
        {
            Debug.Log("ERROR 1012412");
        }


        // Skipped on the first call from DelayStart and when ads are off. Otherwise the level just
        // played is checked against the checkpoints from highest to lowest.
        if (!first && PrefInfo.IsUsingAd())
        {
            int level = gameController.selectedLevelData.level;
            int[] checkpoints = new int[] { 200, 150, 90, 30 };

            // Example: level 160 fails the 200 check, then passes 150 while its flag is 0. That
            // opens the panel and sets the flags for 150, 90 and 30, so the 90 and 30 checks fail
            // and the panel opens once. Each checkpoint triggers at most once while its
            // PlayerPrefs flag stays set.
            for (int i = 0; i < checkpoints.Length; i++)
            {
                if (level >= checkpoints[i] && PlayerPrefs.GetInt("DidShowPremiumOnLevel_" + checkpoints[i], 0) == 0)
                {
                    premiumPanel.Active();

                    for (int k = i; k < checkpoints.Length; k++)
                    {
                        PlayerPrefs.SetInt("DidShowPremiumOnLevel_" + checkpoints[k], 1);
                    }

                }
            }


        }
    }

    public static int GetVersionCode()
    {
        return versionCode;
    }

    /// <summary>
    /// Polls every frame until the message panel is hidden, then calls the menu's HotStart.
    /// ActiveGame uses it after refusing a locked mode.
    /// </summary>
    IEnumerator WaitForMessage()
    {
        GameObject messagePanel = this.messagePanel.gameObject;
        while (messagePanel.activeSelf)
        {
            yield return null;
        }
        menuController.HotStart();
    }

    public void ActiveGame(LevelData levelData)
    {
        if (levelData.mode.Equals(GameMode.halloween) || levelData.mode.Equals(GameMode.christmas) ||levelData.mode.Equals(GameMode.valentine))
        {
            // With EVENT_MODE_UNLOCK_LEVEL at 161, this refuses any total of 160 or less, so at
            // least 161 unlocked normal levels are needed.
            if (PrefInfo.GetTotalUnlockedLevel(GameMode.normal) <= EVENT_MODE_UNLOCK_LEVEL - 1)
            {
                Instance.messagePanel.SetUp(string.Format("COMPLETE <size=22><color=#FFAA3B>LEVEL {0}</color></size><size=15><color=#686868>\nin NORMAL MODE TO UNLOCK</color></size>", EVENT_MODE_UNLOCK_LEVEL + ""), "Come back later", "Thank you");
                Instance.messagePanel.Active();
                StartCoroutine(WaitForMessage());
                return;
            }
        }


        if (levelData.mode.Equals(GameMode.challenge))
        {
            // The challenge gate uses the literal 160, which equals EVENT_MODE_UNLOCK_LEVEL - 1
            // only while that field stays 161.
            if (PrefInfo.GetTotalUnlockedLevel(GameMode.normal) <= 160)
            {
                Instance.messagePanel.SetUp("COMPLETE <size=22><color=#FFAA3B>LEVEL 161</color></size><size=15><color=#686868>\nin NORMAL MODE TO UNLOCK</color></size>", "Come back later", "Thank you");
                Instance.messagePanel.Active();
                StartCoroutine(WaitForMessage());
                return;
            }
        }


        SoundManager.Instance.PlaySFX(SFX.openGame);
        menuController.Hide();
        gameController.Show();
        gameController.ui.Show();
        PrepareGame(levelData);

        FacebookManager.Instance.LogLevel(levelData.level, levelData.mode);
        gameController.CheckStuck();
        // Reminder 10 is cancelled and rescheduled on every level start, so it counts from the
        // latest play; a failed cancel is only logged.
        try
        {
            LocalNotificationManager.Instance.Cancel(10);
        }
        catch
        {
            Debug.Log("CANCEL ERROR 4104124");
        }

        string[] titles = new string[3] { "It has been a while", "Did you finish the game?", "Cut it now" };
        string[] messages = new string[3] { "Where are you?", "Or just get bored?", "Cut it down" };

        // A reminder that would fire from 00:00 to 09:59 is pushed by (12 - hour) hours. Firing at
        // 03:20 adds 9 hours and lands at 12:20, and hour 9 adds 3 hours.
        DateTime strikeDate = DateTime.Now.AddMinutes(Controller.remindPlayTime);
        double startTime = 0;
        if (strikeDate.Hour >= 0 && strikeDate.Hour <= 9)
        {
            startTime = (12 - strikeDate.Hour) * 60;
        }

        // The title and the message are drawn independently, so any of the nine pairings can
        // appear.
        LocalNotificationManager.Instance.Set(10, TimeSpan.FromMinutes(Controller.remindPlayTime + startTime), titles[(UnityEngine.Random.Range(0, titles.Length))], messages[(UnityEngine.Random.Range(0, messages.Length))], new Color(1, 1, 1), NotificationIcon.Event);
    }

    /// <summary>
    /// Saves the level as selected for its mode, then clears and rebuilds the game controller
    /// before CheckAd runs.
    /// </summary>
    public void PrepareGame(LevelData levelData)
    {
        FireBaseManager.Instance.LogLevel(levelData.level, levelData.mode);
        SoundManager.Instance.PauseMusic();


        PrefInfo.SetSelectedLevel(levelData.level, levelData.mode);
        gameController.Clean();
        gameController.SetUp(levelData);
        gameController.CheckAd();
    }

    /// <summary>
    /// An out-of-range mode value throws IndexOutOfRangeException, which is caught to return 0.
    /// GetTotalLevel and GetTotalChapter behave the same way.
    /// </summary>
    public static int GetTotalLevelPerChapter(GameMode mode)
    {
        int output = 0;
        try
        {
            output = totalLevelPerChapterList[(int)mode];
        }
        catch
        {
            output = 0;
        }
        return output;
    }

    public static int GetTotalLevel(GameMode mode)
    {
        int output = 0;
        try
        {
            output = totalLevelList[(int)mode];
        }
        catch
        {
            output = 0;
        }
        return output;
    }



    public static int GetTotalChapter(GameMode mode)
    {
        int output = 0;
        try
        {
            output = totalChapterList[(int)mode];
        }
        catch
        {
            output = 0;
        }
        return output;
    }

    /// <summary>
    /// Normal mode indexes by chapter, the other listed modes use their fixed index fields, and any
    /// other mode falls back to entry 0.
    /// </summary>
    public Color GetBackGroundColor(int chapter, GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
        {
            return backGroundColors[chapter];
        }
        else if (mode.Equals(GameMode.hardest))
        {
            return backGroundColors[hardestModeID];
        }
        else if (mode.Equals(GameMode.challenge))
        {
            return backGroundColors[dailyModeID];
        }
        else if (mode.Equals(GameMode.halloween))
        {
            return backGroundColors[halloweenModeID];
        }
        else if (mode.Equals(GameMode.christmas))
        {
            return backGroundColors[christmasID];
        } else if (mode.Equals(GameMode.valentine))
        {
            return backGroundColors[valentineId];
        }
        return backGroundColors[0];
    }

    public Color GetThemeColor(GameMode mode)
    {
        return GetThemeColor(0, mode);
    }

    /// <summary>
    /// Uses the same mode mapping as GetBackGroundColor, reading each material's colour. The
    /// one-argument overload passes chapter 0, which matters only for normal mode.
    /// </summary>
    public Color GetThemeColor(int chapter, GameMode mode)
    {
        if (mode.Equals(GameMode.normal))
        {
            return themeMaterials[chapter].color;
        }
        else if (mode.Equals(GameMode.hardest))
        {
            return themeMaterials[hardestModeID].color;
        }
        else if (mode.Equals(GameMode.challenge))
        {
            return themeMaterials[dailyModeID].color;
        }
        else if (mode.Equals(GameMode.halloween))
        {
            return themeMaterials[halloweenModeID].color;
        } else if (mode.Equals(GameMode.christmas))
        {
            return themeMaterials[christmasID].color;
        } else if (mode.Equals(GameMode.valentine))
        {
            return themeMaterials[valentineId].color;
        }
        return themeMaterials[0].color;
    }

    public void SetUpPlayerPassedData(string value)
    {
        Debug.Log("DONE SETTING Data");
        // If the saved text cannot be parsed, the inspector json string is used instead.
        this.hardestPlayerPassedTotal = GetValue(value, this.json);
    }

    public void SetUpPlayerPassedDataDaily(string value)
    {
        Debug.Log("DONE SETTING Data");
        this.dailyPlayerPassedTotal = GetValue(value, this.json_daily);
    }

    /// <summary>
    /// Turns a JSON array into strings by calling ToString on each element, so "[1,2]" gives "1"
    /// and "2". On any error it retries once with defaultValue. The Equals check stops the
    /// recursion when defaultValue itself fails, and then the entries added before the error are
    /// returned.
    /// </summary>
    public static List<String> GetValue(string json, string defaultValue)
    {
        List<String> output = new List<String>();
        try
        {
            JsonData list = JsonMapper.ToObject(json);
            for (int i = 0; i < list.Count; i++)
            {
                output.Add(list[i].ToString());
            }
        }
        catch (Exception exception)
        {
            Debug.Log("LOI DOC JSON: " + exception);
            if (!defaultValue.Equals(json))
            {
                return Controller.GetValue(defaultValue, defaultValue);
            }
        }

        return output;
    }

    /// <summary>
    /// Returns 10000 when id is outside the loaded list, including before the list is filled.
    /// </summary>
    public static int GetHardestLevelModeUnlockedLevel(int id)
    {
        try
        {
            return hardestModeUnlockedLevels[id];
        }
        catch
        {
           return 10000;
        }
    }

    /// <summary>
    /// Throws for an id outside the current list, since it replaces an entry but never adds one.
    /// </summary>
    public static void SetHardestLevelModeUnlockedLevel(int id, int value)
    {
        hardestModeUnlockedLevels[id] = value;
    }

    /// <summary>
    /// int.Parse throws on a non-numeric entry, and the list then holds only the values parsed
    /// before it.
    /// </summary>
    public static void SetHardestLevelModeUnlockedLevel(List<string> values)
    {
        hardestModeUnlockedLevels.Clear();
        for (int i = 0; i < values.Count; i++)
        {
            hardestModeUnlockedLevels.Add(int.Parse(values[i]));
        }
    }

    public static string GetStoreLink()
    {
        return Controller.storeLink;
    }
}
