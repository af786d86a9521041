/*
 * Wraps the Facebook SDK: it initializes the SDK and records an app activation, logs the user in
 * with public profile and email read permissions, sends game requests, shares the store link and
 * records named app events. Game requests and shares need a login; when there is none they start
 * one instead and send nothing. Successful requests and shares notify FacebookPanel, and the
 * event-logging methods catch any exception from the SDK call so a failed log doesn't stop the
 * game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
    public static FacebookManager Instance;

    private void Awake()
    {
        Instance = this;
        // Activation is recorded at once when the SDK is already initialized, otherwise after Init
        // completes.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
    }

    /// <summary>
    /// Default login used by the request and share paths; its result goes to AuthCallback, which
    /// calls FacebookPanel.Reselect on success.
    /// </summary>
    public void Login()
    {
        var perms = new List<string>() { "public_profile", "email" };

        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    /// <summary>
    /// Same permissions as Login(), but the caller supplies the result handler, as
    /// CloudSavingController does.
    /// </summary>
    public void Login(FacebookDelegate<ILoginResult> callback)
    {
        var perms = new List<string>() { "public_profile", "email" };

        FB.LogInWithReadPermissions(perms, callback);
    }

    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            FacebookPanel.Instance.Reselect();
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void FacebookGameRequest()
    {
        if (FB.IsLoggedIn)
        {
            // Only the message, title and callback are set; to, filters, excludeIds and
            // maxRecipients are null and data is empty.
            FB.AppRequest(
                "CHECK IT OUT",
                null,
                null,
                null,
                null,
                "",
                "Cut it: Brain Puzzles",
                callback: AppRequestCallbaack
            );
        }
        else
        {
            // The request is not retried after this login; it has to be made again.
            Login();
        }
    }




    public void ShareLink()
    {
        if (FB.IsLoggedIn)
        {
            // Shares the link from Controller.GetStoreLink with an empty title and description and
            // no photo.
            FB.ShareLink(
                  new System.Uri(Controller.GetStoreLink()),
                  "",
                  "",
                   null,
                callback: ShareCallback
       );
        }
        else
        {
            Login();
        }
    }

    void AppRequestCallbaack(IAppRequestResult result)
    {

        // A cancelled dialog or a non-empty error both stop here without notifying FacebookPanel.
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("request Error: " + result.Error);

            return;
        }

        // Any exception from FacebookPanel.OnAction, including a null FacebookPanel.Instance, is
        // caught and logged, and success is still logged afterwards.
        try
        {
            FacebookPanel.Instance.OnAction();
        }
        catch
        {
            Debug.Log("LOI 1313");
        }

        Debug.Log("request success!");
    }

    void ShareCallback(IShareResult result)
    {

        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);

            return;
        }

        try
        {
            FacebookPanel.Instance.OnAction();
        }
        catch
        {
            Debug.Log("LOI 1313");
        }

        Debug.Log("ShareLink success!");
    }


    public void LogShowInterstitial()
    {
        Debug.Log("FB LOG INTERS ");
    }

    public void LogLoadBanner()
    {
        Debug.Log("FB LOG REWARD ");
    }

    public void LogShowReward()
    {
        Debug.Log("FB LOG REWARD ");
    }

    /// <summary>
    /// Level and mode only go to the Unity log; no app event is sent.
    /// </summary>
    public void LogLevel(int level, GameMode mode)
    {
        Debug.Log("FB LOG LEVEL " + level);
    }

    public void LogLevelEnd(int level, GameMode mode)
    {
        Debug.Log("FB LOG LEVEL END " + level);
    }

    /// <summary>
    /// Pads the level to three digits: 7 passes both checks and becomes 007, 42 passes only the
    /// second and becomes 042, 123 stays 123, and levels of 1000 or more get no padding.
    /// </summary>
    public void LogUseHint(int level)
    {
        string add = "";

        if (level < 10)
        {
            add += "0";
        }

        if (level < 100)
        {
            add += "0";
        }

        add += level;

        Debug.Log("LOG USE HINT " + add);

        try
        {
            FB.LogAppEvent("HINT_LEVEL_" + add);
        }
        catch { }
    }

    /// <summary>
    /// Same three-digit padding as LogUseHint, so level 7 is logged as SKIP_LEVEL_007.
    /// </summary>
    public void LogUseSkip(int level)
    {
        Debug.Log("LOG USE Skip");

        string add = "";

        if (level < 10)
        {
            add += "0";
        }

        if (level < 100)
        {
            add += "0";
        }

        add += level;

        try
        {
            FB.LogAppEvent("SKIP_LEVEL_" + add);
        }
        catch { }

    }

    public void LogPressPremium()
    {
        Debug.Log("LOG PREMIUM");

        try
        {
            FB.LogAppEvent("PREMIUM");
        }
        catch { }
    }

    public void LogPressPremiumBanner()
    {
        Debug.Log("LOG PREMIUM");

        try
        {
            FB.LogAppEvent("PREMIUM_BANNER");
        }
        catch { }
    }

    public void LogPressPremiumSettings()
    {
        Debug.Log("LOG PREMIUM");

        try
        {
            FB.LogAppEvent("PREMIUM_SETTINGS");
        }
        catch { }
    }

    public void LogPressSettings()
    {
        try
        {
            Debug.Log("LOG SETTINGS");
            FB.LogAppEvent("SETTINGS");
        }
        catch { }
    }

    public void LogPressHint()
    {
        Debug.Log("LOG HINT");

        try
        {
            FB.LogAppEvent("HINT");
        }
        catch { }
    }

    public void LogPressSkip()
    {
        Debug.Log("LOG SKIP");

        try
        {
            FB.LogAppEvent("SKIP");
        }
        catch { }
    }

    public void LogFreeHint()
    {
        Debug.Log("LOG FREE_HINT");
        try
        {
            FB.LogAppEvent("FREE_HINT");
        }
        catch { }
    }

    public void LogTopPress()
    {
        Debug.Log("LOG TOP_BUTTON");

        try
        {
            FB.LogAppEvent("TOP_BUTTON");
        }
        catch { }
    }

    public void LogBottomPress()
    {
        Debug.Log("LOG TOP_BUTTON");

        try
        {
            FB.LogAppEvent("BOTTOM_BUTTON");
        }
        catch { }
    }

    public void LogToCurrentPress()
    {
        Debug.Log("LOG TOP_BUTTON");

        try
        {
            FB.LogAppEvent("CURRENT_BUTTON");
        }
        catch { }
    }

    public void LogWaiting()
    {
        Debug.Log("LOG WAITING");

        try
        {
            FB.LogAppEvent("WAIT_BUTTON");
        }
        catch { }
    }

    /// <summary>
    /// The index is appended without padding, so index 5 logs RATE_STAR_5.
    /// </summary>
    public void LogRateStar(int index)
    {
        Debug.Log("LOG rate star");

        try
        {
            FB.LogAppEvent("RATE_STAR_" + index);
        }
        catch { }
    }

    /// <summary>
    /// The key is appended as given, so a null key yields just CLICK_NOTI_.
    /// </summary>
    public void LogMessage(string key)
    {
        Debug.Log("LOG mess");

        try
        {
            FB.LogAppEvent("CLICK_NOTI_" + key);
        }
        catch { }
    }

    public void LogToFanpage()
    {
        Debug.Log("LOG fanpage");

        try
        {
            FB.LogAppEvent("CLICK_FANPAGE");
        }
        catch { }
    }

    public void LogPressHardestMode()
    {
        Debug.Log("LOG hard");

        try
        {
            FB.LogAppEvent("PRESS_HARDEST_MODE");
        }
        catch { }
    }

    public void LogReview(int reviewId)
    {
        Debug.Log("LOG reivew " + reviewId);

        try
        {
            FB.LogAppEvent("FEEDBACK_REVIEW_" + reviewId);
        }
        catch { }
    }
}
