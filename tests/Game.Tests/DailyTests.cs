/*
 * Drives the daily challenge through the menu against a faked server clock: a ready first day with
 * its reward and reminder, a countdown on the second day that follows the clock across a pause,
 * and the formatting and parsing helpers behind the day buttons. Days reads the challenge mode's
 * row of buttons and Label reads a named Text field from one of them, so every check goes through
 * what a player would see.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests
{
    static List<LevelButton> Days => MenuController.Instance.levelButtonManager.buttons[(int)GameMode.challenge];

    static string Label(LevelButton day, string field)
    {
        return Scenes.Get<Text>(day, field).text;
    }

    [Fact]
    public void DayOneIsReadyThenDayTwoCountsDownFromServerTime()
    {
        // UTC, so the saved next time can be checked against its local conversion plus 24 hours.
        DateTime server = new DateTime(2031, 3, 4, 5, 6, 7, DateTimeKind.Utc);
        // Cleared first because the list is static and the test waits for the reminder with Id 999
        // to appear in it.
        NotificationManager.Scheduled.Clear();
        using (TimeServer clock = new TimeServer(server))
        {
            // 161 finished normal levels meet the level that ModeTests shows the menu asking for
            // before daily days open.
            Play.Boot(folder => ModeTests.FinishNormal(161));
            MenuController.Instance.RightButton();
            Play.Until(() => Controller.Instance.dailyChallengeManager.isInit && Label(Days[0], "statusText").Contains("READY"));
            Assert.Contains("READY", Label(Days[0], "statusText"));
            int hints = PrefInfo.GetTotalHint();

            Days[0].Select();
            Play.Frames(1f);
            GameController game = Controller.Instance.gameController;
            Assert.Equal(GameMode.challenge, game.selectedLevelData.mode);
            // Finishing with 3 medals should hold back the result screen until the present is
            // opened, and the present adds exactly one hint.
            game.OnFinished(game.levelGenerator.selectedLevelMap, 3);
            Play.Until(() => NotificationManager.Scheduled.Exists(n => n.Id == 999));
            Assert.True(Controller.Instance.presentBox.gameObject.activeSelf);
            Assert.False(game.ui.result.gameObject.activeSelf);
            Assert.Equal(hints + 1, PrefInfo.GetTotalHint());
            Controller.Instance.presentBox.OpenPresent();
            Play.Frames(3f);
            Assert.True(game.ui.result.gameObject.activeSelf);
            Assert.Equal(server.ToLocalTime().AddHours(24), DateTime.Parse(PlayerPrefs.GetString("Next_Level_Time")));
            // The reminder may land up to 33 hours later, but never earlier than the 24 hours
            // until the next day.
            Assert.InRange(NotificationManager.Scheduled.Find(n => n.Id == 999).Delay.TotalHours, 24, 33);

            game.Close();
            Play.Frames(2f);
            // Two reads two seconds apart. The first must be just under a full day, and the later
            // one sorts lower because zero-padded HH:MM:SS strings sort in time order.
            string first = Label(Days[1], "timeText");
            Play.Frames(2f);
            Assert.Matches(@"^23:59:5\d$", first);
            Assert.True(string.CompareOrdinal(Label(Days[1], "timeText"), first) < 0);
            Engine.SendToAll("OnApplicationPause", true);
            Stopwatch away = Stopwatch.StartNew();
            Play.Until(() => away.ElapsedMilliseconds > 500);
            // The clock jumps three hours while the app is paused, so resuming must recompute the
            // timer from the server: 23:59:xx becomes 20:59:xx.
            clock.Date = server.AddHours(3);
            Engine.SendToAll("OnApplicationPause", false);
            Play.Until(() => Label(Days[1], "timeText").StartsWith("20:"));
            Assert.Matches(@"^20:59:\d\d$", Label(Days[1], "timeText"));
            // A day still counting down opens a message quoting the same remaining time instead of
            // a level, and grants no hint.
            Days[1].Select();
            MessagePanel message = Controller.Instance.messagePanel;
            Assert.Equal("This level will be available in", Scenes.Get<Text>(message, "header").text);
            Assert.Contains(Label(Days[1], "timeText"), Scenes.Get<Text>(message, "body").text);
            Assert.Equal(hints + 1, PrefInfo.GetTotalHint());
        }
        Play.NoErrors();
    }

    [Fact]
    public void StartingALevelReschedulesThePlayReminder()
    {
        NotificationManager.Scheduled.Clear();
        NotificationManager.SendCustom(new NotificationParams { Id = 3 });
        Play.Boot();
        Assert.Empty(NotificationManager.Scheduled);
        MenuController.Instance.levelButtonManager.buttons[0][0].Select();
        NotificationParams reminder = Assert.Single(NotificationManager.Scheduled);
        Assert.Equal(10, reminder.Id);
        DateTime lands = DateTime.Now + reminder.Delay;
        Assert.True(reminder.Delay.TotalMinutes == 4320 || lands.Hour == 12);
        Assert.InRange(lands.Hour, 10, 23);
        Play.NoErrors();
    }

    [Fact]
    public void TimerShowsHoursMinutesSecondsThenReady()
    {
        Play.Boot();
        LevelButton day = Days[1];
        // 90061 s = 90000 (25 h) + 60 + 1, giving 25:01:01, so hours are not wrapped at 24. 3725 =
        // 3600 + 120 + 5 gives 01:02:05.
        day.RefreshTimer(90061);
        Assert.Equal("25:01:01", Label(day, "timeText"));
        day.RefreshTimer(3725);
        Assert.Equal("01:02:05", Label(day, "timeText"));
        Assert.True(Scenes.Get<GameObject>(day, "timePanel").activeSelf);
        // Zero switches the button from the time panel to the READY state panel.
        day.RefreshTimer(0);
        Assert.Contains("READY", Label(day, "statusText"));
        Assert.False(Scenes.Get<GameObject>(day, "timePanel").activeSelf);
        Assert.True(Scenes.Get<GameObject>(day, "statePanel").activeSelf);

        // A locked day's button set up again for day one draws day one.
        Days[5].SetUp(Days[0].levelData, MenuController.Instance.levelButtonManager, Color.white, GameMode.challenge);
        Assert.Equal("<size=10>day</size>\n1", Label(Days[5], "levelText"));

        Controller.Instance.json_daily = "[\"7/9\"]";
        // The expected list is json_daily's content, so the malformed argument does not replace
        // it.
        Controller.Instance.SetUpPlayerPassedDataDaily("broken");
        Assert.Equal(new[] { "7/9" }, Controller.Instance.dailyPlayerPassedTotal);

        DateTime next = new DateTime(2031, 3, 14, 5, 6, 7);
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // The value is saved under one culture and read under another with a different date
            // order, and the round trip must still give the same time.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            PrefInfo.SetNextLevelTime(next);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal(next, PrefInfo.GetNextLevelTime(DateTime.Now));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
