/*
 * Runs the daily challenge countdown against time fetched through MasterControl. SetUp picks the
 * button for the next unplayed day and, if that day is not done, starts a once-a-second Counter
 * that pushes the seconds until nextTime to that button. After a day is beaten, UnlockLevel stores
 * a next time dailyWaitTime hours later, moves to the following button and schedules notification
 * 999. nextTime and currentTime are shared by these paths, and resuming the app reloads
 * currentTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyChallengeManager : MonoBehaviour
{
    [SerializeField]
    List<LevelButton> buttons;

    [SerializeField]
    DateTime initTime;

    [SerializeField]
    DateTime currentTime;

    [SerializeField]
    DateTime nextTime;

    [SerializeField]
    LevelButton currentSelectedButton;

    [SerializeField]
    int timeLeft = 0;
    public bool isInit = false;

    void Start()
    {

    }

    /// <summary>
    /// Formats timeLeft, as Count last stored it, in the same padded clock form as the button
    /// timer.
    /// </summary>
    public string GetTimeLeft()
    {
        int hours = this.timeLeft / 3600;
        int minutes = (this.timeLeft / 60) % 60;
        int seconds = (this.timeLeft % 60);
        return (hours <= 9 ? "0" : "") + hours + ":" + (minutes <= 9 ? "0" : "") + minutes + ":" + (seconds <= 9 ? "0" : "") + seconds;

    }

    public void SetUp()
    {
        StartCoroutine(MasterControl.Instance.GetRealTime((DateTime now) =>
        {
            // The time callback can run again on later SetUp calls, and isInit lets only the first
            // one initialise.
            if (this.isInit)
            {
                return;
            }


            buttons = MenuController.Instance.levelButtonManager.buttons[2];


            int nextUnlockLevel = PrefInfo.GetTotalUnlockedLevel(GameMode.challenge);
            // Clamped to the last button, so with 26 days and 26 unlocked the index is 25.
            int index = Mathf.Min(nextUnlockLevel, Controller.GetTotalLevel(GameMode.challenge) - 1);

            this.currentSelectedButton = buttons[index];

            // With no day unlocked, the next time is saved as now, so day one is ready at once.
            if(nextUnlockLevel == 0)
            {
                PrefInfo.SetNextLevelTime(now);
            }

            this.currentTime = now;
            this.initTime = now;
            this.nextTime = PrefInfo.GetNextLevelTime(now);

            // Day numbers are index + 1, and the counter starts only when that day is not
            // completed.
            if (!PrefInfo.IsThisLevelUnlocked(index + 1, GameMode.challenge))
            {
                StartCoroutine(this.Counter());
            }
            this.isInit = true;
        }));
    }

    public void SetNotification(DateTime now, DateTime currentTime)
    {
        TimeSpan left = nextTime.Subtract(currentTime);
        DateTime strikeDate = DateTime.Now.AddMinutes(left.TotalMinutes);
        double startTime = 0;
        // Here a firing hour from 0 to 9 moves into the 9 o'clock hour, so 04:30 plus 5 hours is
        // 09:30.
        if (strikeDate.Hour >= 0 && strikeDate.Hour <= 9)
        {
            startTime = (9 - strikeDate.Hour) * 60;
        }

        try
        {
            LocalNotificationManager.Instance.Cancel(999);
        }
        catch
        {
            Debug.Log("LOi214124124");
        }
        LocalNotificationManager.Instance.Set(999, TimeSpan.FromMinutes(left.TotalMinutes + startTime), "Today challenge is available", "Beat the level and earn hints!!", Color.white, Assets.SimpleAndroidNotifications.NotificationIcon.Event);
    }

    public void UnlockLevel(LevelData levelData)
    {
        StartCoroutine(MasterControl.Instance.GetRealTime((DateTime now) =>
        {
            // The value SetNextLevelTime returns becomes nextTime. timeLeft is reset to 0, so
            // Count, which skips negative values, resumes for the next button.
            nextTime = PrefInfo.SetNextLevelTime(now.AddHours(Controller.dailyWaitTime));
            currentTime = now;
            timeLeft = 0;

            try
            {
                // After the last day there is no next button: the counter stops at its next tick.
                currentSelectedButton = currentSelectedButton.next;
            }
            catch
            {
                
            }


            SetNotification(now, currentTime);
        }));
    }

    public void Count(LevelButton currentSelectedButton)
    {
        // Once nextTime has passed, timeLeft goes negative and later calls return early. The
        // button keeps showing READY until UnlockLevel resets timeLeft.
        if (timeLeft < 0)
        {
            return;
        }
        TimeSpan left = this.nextTime.Subtract(this.currentTime);
        this.timeLeft = (int)left.TotalSeconds;
        currentSelectedButton.RefreshTimer(this.timeLeft);
        // Moves the clock forward locally each second; server time is fetched again on resume.
        this.currentTime = this.currentTime.AddSeconds(1);
    }

    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // Resyncs the locally advanced clock with fetched time when the app resumes.
            StartCoroutine(MasterControl.Instance.GetRealTime((DateTime now) =>
            {
                this.currentTime = now;
            }));
        }
    }

    /// <summary>
    /// Apart from the object being disabled, the loop ends only when Count throws.
    /// </summary>
    IEnumerator Counter()
    {
        while (true)
        {
            try
            {
                Count(currentSelectedButton);
            }catch
            {
                break;
            }
            
            yield return new WaitForSeconds(1);
        }
    }
}
