/*
 * Sets up Firebase analytics and pulls Remote Config values into the game's saved preferences and
 * controllers. Init checks the platform dependencies and, only when they are available, enables
 * analytics, sets the user property and ID, starts the database controller and marks the manager
 * ready. FetchData then runs two coroutines that share flags. One waits for readiness and calls
 * Fetch, whose continuation stores the fetch status and raises check. The other waits for check,
 * applies the fetched keys or falls back to saved values, and refreshes the level buttons. The
 * remaining methods send named analytics events and swallow any exception they throw.
 */
using Firebase.Analytics;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FireBaseManager : MonoBehaviour
{
    public static FireBaseManager Instance { get; set; }

    [SerializeField] private Text text;

    /// <summary>
    /// Holds UnavailableOther until the dependency check completes; only Available lets
    /// initialization continue.
    /// </summary>
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    /// <summary>
    /// Lowered at the start of Init and raised only at the end of InitializeFirebase; WaitForFetch
    /// polls it, so the fetch cannot start before analytics and the database controller are set up.
    /// </summary>
    private bool isReady = false;
    public FirebaseDatabaseController firebaseDatabaseController;

    private void Awake()
    {
        // The first instance to wake becomes Instance; a later instance leaves it unchanged but is
        // not destroyed.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Init()
    {
        isReady = false;
        // The continuation runs on Unity's main thread, the same thread as the coroutines that
        // read isReady. For any status but Available nothing else runs and isReady stays false, so
        // a pending fetch keeps waiting.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
        });
    }

    // Handle initialization of the necessary firebase modules:
    void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");

        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");

        FirebaseAnalytics.SetUserId("uber_user_510");
        // The database controller is started only here, after the dependencies are confirmed
        // available.
        firebaseDatabaseController.Init();
        isReady = true;
    }

    IEnumerator WaitForFetch()
    {
        // Polls once per frame; if Init never succeeds, this loop never ends and Fetch is never
        // called.
        while (!isReady)
        {
            yield return null;
        }
        Fetch();
    }

    public void FetchData()
    {
        // Lowered before the coroutines start, so a true left by an earlier fetch does not release
        // DoWaitForFetchDone before the new fetch has reported.
        check = false;
        StartCoroutine(WaitForFetch());
        StartCoroutine(DoWaitForFetchDone());
    }

    /// <summary>
    /// check and result are written together by the continuation in Fetch and read by
    /// DoWaitForFetchDone; result is read only after check turns true.
    /// </summary>
    private bool check = false;
    private LastFetchStatus result;
    IEnumerator DoWaitForFetchDone()
    {
        // Waits for Fetch's continuation; the branches below cover Success, Failure and any other
        // status.
        yield return new WaitUntil(() => check);
        if (result.Equals(LastFetchStatus.Success))
        {
            try
            {
                // Makes the fetched values the active ones, so the GetValue calls below return
                // them rather than earlier values.
                FirebaseRemoteConfig.ActivateFetched();
                ConfigValue lastPlayerData = FirebaseRemoteConfig.GetValue("hardest_levels");
                Debug.Log("GET: " + lastPlayerData.StringValue);
                // An empty value keeps the previously saved data; the controller is set up from
                // the saved prefs either way, so it gets the latest non-empty value.
                if (!string.IsNullOrEmpty(lastPlayerData.StringValue))
                {
                    PrefInfo.SetLastPlayerPassedData(lastPlayerData.StringValue);
                }
                Controller.Instance.SetUpPlayerPassedData(PrefInfo.GetLastPlayerPassedData());
                ConfigValue lastVersion = FirebaseRemoteConfig.GetValue("lastest_version");
                MenuController.Instance.CheckForUpdate(lastVersion.StringValue);
                ConfigValue lastUnlockedLevel = FirebaseRemoteConfig.GetValue("hardest_unlocked_levels");
                Debug.Log("GET: " + lastUnlockedLevel.StringValue);
                if (!string.IsNullOrEmpty(lastUnlockedLevel.StringValue))
                {
                    PrefInfo.SetLastUnlockedLevelsData(lastUnlockedLevel.StringValue);
                }
                Controller.SetHardestLevelModeUnlockedLevel(Controller.GetValue(PrefInfo.GetLastUnlockedLevelsData(), Controller.Instance.defaultUnlockedLevelsJson));
                MenuController.Instance.levelButtonManager.RefreshChapterLockPanels();


                ConfigValue showAdDelay = FirebaseRemoteConfig.GetValue("show_ad_delay");
                Debug.Log("GET: " + showAdDelay.StringValue);
                try
                {
                    // An empty or non-numeric value throws in int.Parse, and the catch keeps the
                    // previously saved delay.
                    PrefInfo.SetShowAdDelay(int.Parse(showAdDelay.StringValue));
                }
                catch
                {
                    Debug.Log("LOI 4120521940");
                }

                ConfigValue faceBookService = FirebaseRemoteConfig.GetValue("facebook_service");
                Debug.Log("GET: " + faceBookService.StringValue);
                // The value is comma separated: index 1 is the level and index 2 is the frequency.
                // For example "OPEN,300,10" gives level 300 and frequency 10; without index 2 the
                // saved frequency stays.
                if (!string.IsNullOrEmpty(faceBookService.StringValue) && faceBookService.StringValue.Contains("OPEN"))
                {
                    // Any value containing OPEN switches the service on; a value without a comma,
                    // such as OPEN alone, leaves the saved level and frequency as they are.
                    PrefInfo.SetFacebookService(true);
                    var splitStr = faceBookService.StringValue.Split(',');
                    if (splitStr.Length > 1)
                    {
                        try
                        {
                            int frequency = splitStr.Length > 2 ? int.Parse(splitStr[2]) : PrefInfo.GetFacebookServiceFrequent();
                            int serviceLevel = int.Parse(splitStr[1]);
                            PrefInfo.SetFacebookServiceFrequent(frequency);
                            PrefInfo.SetFacebookServiceLevel(serviceLevel);
                        }
                        catch
                        {
                            // A non-numeric part, as in OPEN,abc, falls back to frequency 10 and
                            // level 300.
                            Debug.Log("LOI LOI 13841028412");
                            PrefInfo.SetFacebookServiceFrequent(10);
                            PrefInfo.SetFacebookServiceLevel(300);
                        }
                    }
                }
                else
                {
                    // An empty value or one without OPEN switches the service off.
                    PrefInfo.SetFacebookService(false);
                }

                // Native ad settings are read only while ads are in use and the native ad manager
                // has not yet accepted a key, so a later fetch does not replace the setup already
                // made.
                if (PrefInfo.IsUsingAd())
                {
                    // native

                    if (!NativeAdsManager.Instance.isInit)
                    {
                        ConfigValue nativeAd_LevelEnabled = FirebaseRemoteConfig.GetValue("Native_Ad_LevelEnabled");
                        try
                        {
                            // A value that fails to parse leaves the previously stored setting.
                            PlayerPrefs.SetInt("Native_Ad_LevelEnabled", int.Parse(nativeAd_LevelEnabled.StringValue));
                        }
                        catch
                        {
                            
                        }

                        ConfigValue nativeAdKey = FirebaseRemoteConfig.GetValue("Native_Ad_Key");
                        Debug.Log("GET: " + nativeAdKey.StringValue);
                        // SetUp marks the manager initialized only when the key matches one of its
                        // known links; an unknown key leaves isInit false.
                        if (!string.IsNullOrEmpty(nativeAdKey.StringValue))
                        {
                            try
                            {
                                NativeAdsManager.Instance.SetUp(nativeAdKey.StringValue);
                            }
                            catch (Exception e)
                            {
                                Debug.Log("Loi 1412421 " + e);
                            }
                        }
                    }
                }


                ConfigValue playerDaillyPassedData = FirebaseRemoteConfig.GetValue("player_passed_daily");
                Debug.Log("GET: " + playerDaillyPassedData.StringValue);
                if (!string.IsNullOrEmpty(playerDaillyPassedData.StringValue))
                {
                    PrefInfo.SetLastPlayerPassedData_Daily(playerDaillyPassedData.StringValue);
                }
                Controller.Instance.SetUpPlayerPassedDataDaily(PrefInfo.GetLastPlayerPassedData_Daily());

                string isUsingCloudSaving = FirebaseRemoteConfig.GetValue("cloud_save_active").StringValue;
                // Only the exact value NO hides the button; any other value leaves it as it is,
                // while the Failure and pending branches below hide it unconditionally.
                if (isUsingCloudSaving.Equals("NO"))
                {
                    try
                    {
                        MenuController.Instance.settings.HideCloudSavingButton();
                    }
                    catch (Exception e)
                    {
                    }
                }

                var lastEventModeUnlockLevel = FirebaseRemoteConfig.GetValue("event_mode_unlock");
                Debug.Log("GET: " + lastEventModeUnlockLevel.StringValue);
                try
                {
                    // A value that fails to parse keeps the unlock level Controller already holds.
                    Controller.EVENT_MODE_UNLOCK_LEVEL = int.Parse(lastEventModeUnlockLevel.StringValue);
                }
                catch
                {

                }

                ConfigValue preSale = FirebaseRemoteConfig.GetValue("premium_pack_sale");
                try
                {
                    SaleManagement.Instance.ApplySale(int.Parse(preSale.StringValue));
                }
                catch
                {
                    // Any parse failure applies a sale value of 0.
                    SaleManagement.Instance.ApplySale(0);
                }

                ConfigValue backDoor = FirebaseRemoteConfig.GetValue("backdoor");
                // The raw value is stored whatever it is; unless it is exactly 0, its third
                // hyphen-separated part goes to Controller.bdKey, and a value with fewer than
                // three parts throws into the outer catch.
                PlayerPrefs.SetString("BackDoorKey", backDoor.StringValue);
                if (!backDoor.StringValue.Equals("0"))
                {
                    Controller.bdKey = backDoor.StringValue.Split('-')[2];
                }


            }
            catch (Exception e)
            {
                // An exception anywhere above skips the remaining keys in this branch, but the
                // button refresh after the branches still runs.
                Debug.LogError("" + e);
            }
        }
        else if (result.Equals(LastFetchStatus.Failure))
        {
            // Without fresh values the controllers are set up from what earlier fetches saved, so
            // the game starts with the last known data.
            Debug.Log("FAIL TO LOAD");
            Controller.Instance.SetUpPlayerPassedData(PrefInfo.GetLastPlayerPassedData());
            Controller.Instance.SetUpPlayerPassedDataDaily(PrefInfo.GetLastPlayerPassedData_Daily());
            Controller.SetHardestLevelModeUnlockedLevel(Controller.GetValue(PrefInfo.GetLastUnlockedLevelsData(), Controller.Instance.defaultUnlockedLevelsJson));
            MenuController.Instance.levelButtonManager.RefreshChapterLockPanels();
            try
            {
                MenuController.Instance.settings.HideCloudSavingButton();
            }
            catch (Exception e)
            {
            }
            if (PrefInfo.IsUsingAd())
            {
                if (!NativeAdsManager.Instance.isInit)
                {
                    // Uses the key saved by the last successful native ad setup, or a fixed
                    // default when none was saved.
                    NativeAdsManager.Instance.SetUp(PlayerPrefs.GetString("LastNativeAd_Key", "com.freegame..drawhere"));
                }
            }
        }
        else
        {
            // Any status other than Success or Failure is handled the same way as Failure.
            Debug.Log("PENDING");
            Controller.Instance.SetUpPlayerPassedData(PrefInfo.GetLastPlayerPassedData());
            Controller.Instance.SetUpPlayerPassedDataDaily(PrefInfo.GetLastPlayerPassedData_Daily());
            Controller.SetHardestLevelModeUnlockedLevel(Controller.GetValue(PrefInfo.GetLastUnlockedLevelsData(), Controller.Instance.defaultUnlockedLevelsJson));
            MenuController.Instance.levelButtonManager.RefreshChapterLockPanels();
            try
            {
                MenuController.Instance.settings.HideCloudSavingButton();
            }
            catch (Exception e)
            {
            }

            if (PrefInfo.IsUsingAd())
            {
                if (!NativeAdsManager.Instance.isInit)
                {
                    NativeAdsManager.Instance.SetUp(PlayerPrefs.GetString("LastNativeAd_Key", "com.freegame..drawhere"));
                }
            }
        }
        //refresh data
        MenuController.Instance.levelButtonManager.RefreshButtons(GameMode.hardest);
        MenuController.Instance.levelButtonManager.RefreshButtons(GameMode.challenge);
    }

    /// <summary>
    /// Asks Remote Config to fetch, then sets result from the fetch's status and check after it.
    /// </summary>
    public void Fetch()
    {
        Debug.Log("Fetching data...");
        // The serialized text field must be assigned, or this line throws before the fetch is
        // requested.
        text.text = "FETCHING...";
        Debug.LogFormat("Firebase init 3");
        // A zero cache expiration asks Remote Config for new values on every call instead of
        // reusing cached ones.
        FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWithOnMainThread(task =>
        {
            // The status is read from Remote Config's info rather than from the task, and check is
            // raised whatever the outcome, so DoWaitForFetchDone always proceeds once the task
            // completes.
            result = FirebaseRemoteConfig.Info.LastFetchStatus;
            check = true;
        });
    }

    public void LogLevel(int level, GameMode mode)
    {
        try
        {
            string s = "";
            // Pads the level to three digits: 7 gets two zeros and becomes 007, 42 gets one and
            // becomes 042, and 150 stays 150; four-digit numbers are not cut.
            if (level < 10)
            {
                s += "0";
            }
            if (level < 100)
            {
                s += "0";
            }
            s += level;
            // Normal mode logs LEVEL_ plus the padded number; other modes insert the chapter name
            // found by the mode's integer value, so chapterNames needs an entry at that index or
            // the catch drops the event.
            if (mode.Equals(GameMode.normal))
            {
                Debug.Log("LOG LEVEL " + level);
                FirebaseAnalytics.LogEvent("LEVEL_" + s);
            }
            else
            {
                Debug.Log("LOG LEVEL HARDEST " + level);
                FirebaseAnalytics.LogEvent("LEVEL_" + Controller.chapterNames[(int)mode] + "_" + s);
            }
        }
        catch
        {

        }
    }
    public void LogLevelPassed(int level, GameMode mode)
    {
        try
        {
            Debug.Log("LOG LEVEL PASSED " + level);
            string s = "";
            if (level < 10)
            {
                s += "0";
            }
            if (level < 100)
            {
                s += "0";
            }
            s += level;
            if (mode.Equals(GameMode.normal))
            {
                FirebaseAnalytics.LogEvent("LEVEL_PASSED_" + s);
            }
            else
            {
                // For example, level 42 in a non-normal mode logs LEVEL_, the chapter name, then
                // _PASSED_042.
                FirebaseAnalytics.LogEvent("LEVEL_" + Controller.chapterNames[(int)mode] + "_PASSED_" + s);
            }
        }
        catch
        {

        }
    }
    public void LogUseHint(int level)
    {
        // Same three-digit padding as LogLevel, so level 5 logs HINT_LEVEL_005.
        string s = "";
        if (level < 10)
        {
            s += "0";
        }
        if (level < 100)
        {
            s += "0";
        }
        s += level;
        Debug.Log("LOG USE HINT " + s);
        try
        {
            FirebaseAnalytics.LogEvent("HINT_LEVEL_" + s);
        }
        catch
        {

        }
    }
    public void LogUseSkip(int level)
    {
        Debug.Log("LOG USE Skip");
        string s = "";
        if (level < 10)
        {
            s += "0";
        }
        if (level < 100)
        {
            s += "0";
        }
        // Level 12 becomes SKIP_LEVEL_012.
        s += level;
        try
        {
            FirebaseAnalytics.LogEvent("SKIP_LEVEL_" + s);
        }
        catch
        {

        }
    }
    public void LogPressPremium()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM");
        }
        catch
        {

        }
    }
    public void LogPressPremiumBanner()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM_BANNER");
        }
        catch
        {

        }
    }
    public void LogPressPremiumSettings()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM_SETTINGS");
        }
        catch
        {

        }
    }
    public void LogPressSettings()
    {
        try
        {
            Debug.Log("LOG SETTINGS");
            FirebaseAnalytics.LogEvent("SETTINGS");
        }
        catch
        {

        }
    }
    public void LogPressHint()
    {
        Debug.Log("LOG HINT");
        try
        {
            FirebaseAnalytics.LogEvent("HINT");
        }
        catch
        {

        }
    }
    public void LogPressSkip()
    {
        Debug.Log("LOG SKIP");
        try
        {
            FirebaseAnalytics.LogEvent("SKIP");
        }
        catch
        {

        }
    }
    public void LogFreeHint()
    {
        Debug.Log("LOG FREE_HINT");
        try
        {
            FirebaseAnalytics.LogEvent("FREE_HINT");
        }
        catch
        {

        }
    }

    public void LogTopPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("TOP_BUTTON");
        }
        catch
        {

        }
    }
    public void LogBottomPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("BOTTOM_BUTTON");
        }
        catch
        {

        }
    }
    public void LogToCurrentPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("CURRENT_BUTTON");
        }
        catch
        {

        }
    }

    public void LogWaiting()
    {
        Debug.Log("LOG WAITING");
        try
        {
            FirebaseAnalytics.LogEvent("WAIT_BUTTON");
        }
        catch
        {

        }
    }

    public void LogRateStar(int index)
    {
        Debug.Log("LOG rate star");
        try
        {
            // The index is appended as is, so 5 logs RATE_STAR_5.
            FirebaseAnalytics.LogEvent("RATE_STAR_" + index);
        }
        catch
        {

        }
    }
    public void LogMessage(string key)
    {
        Debug.Log("LOG mess");
        try
        {
            // The key is appended unchanged after CLICK_NOTI_.
            FirebaseAnalytics.LogEvent("CLICK_NOTI_" + key);
        }
        catch
        {

        }
    }
    public void LogToFanpage()
    {
        Debug.Log("LOG fanpage");
        try
        {
            FirebaseAnalytics.LogEvent("CLICK_FANPAGE");
        }
        catch
        {

        }
    }
    public void LogPressDailyChallenge()
    {
        Debug.Log("LOG daly");
        try
        {
            FirebaseAnalytics.LogEvent("PRESS_DAILYCHALLENGE_MODE");
        }
        catch
        {

        }
    }
    public void LogPressHardestMode()
    {
        Debug.Log("LOG hard");
        try
        {
            FirebaseAnalytics.LogEvent("PRESS_HARDEST_MODE");
        }
        catch
        {

        }
    }

    public void LogReview(int reviewId)
    {
        Debug.Log("LOG reivew " + reviewId);
        try
        {
            FirebaseAnalytics.LogEvent("FEEDBACK_REVIEW_" + reviewId);
        }
        catch
        {

        }
    }
    public void LogTestRemoveAd()
    {
        try
        {
            Debug.Log("LOG TEST REMOVE AD");
            FirebaseAnalytics.LogEvent("DEBUG_REMOVE_AD");
        }
        catch
        {

        }
    }

    public void LogPressHalloween()
    {
        try
        {
            Debug.Log("PRESS_HALLOWEEN_BUTTON");
            FirebaseAnalytics.LogEvent("PRESS_HALLOWEEN_BUTTON");
        }
        catch
        {

        }
    }
    public void LogEvent(CustomEvent customEvent, string param = "")
    {
        try
        {
            Debug.Log("LOG " + customEvent);
            // The enum's name is followed directly by param with no separator, so an empty param
            // logs EVENT_ and the name alone.
            FirebaseAnalytics.LogEvent("EVENT_" + customEvent + param);
        }
        catch
        {

        }
}
}
