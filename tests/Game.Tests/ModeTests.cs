/*
 * Checks how hardest mode and the event modes are gated: by a reachable time server, by
 * normal-mode progress and by chapter locks. It also checks that an event pick and its present
 * persist across a restart. FinishNormal marks levels 1 to n as finished, and this and other test
 * classes pass it to Play.Boot to prepare saved progress. Panel reads a named object of the
 * message panel. TimeServer blocks provide server time, and Play.Offline removes it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests
{
    static MenuController Menu => MenuController.Instance;

    static GameObject Panel(string name)
    {
        return Scenes.Get<GameObject>(Controller.Instance.messagePanel, name);
    }

    internal static void FinishNormal(int levels)
    {
        for (int level = 1; level <= levels; level++)
        {
            PrefInfo.SetLevelFinished(level, GameMode.normal);
        }
    }

    [Fact]
    public void HardestNeedsAConnectionAndLocksChaptersByNormalProgress()
    {
        Play.Offline();
        Play.Boot();
        ConnectionCheckUI waiting = Scenes.Get<ConnectionCheckUI>(Menu, "connectionCheckUI");
        MessagePanel message = Controller.Instance.messagePanel;
        Menu.SetActiveEvent(GameMode.halloween);
        // The hardest button and the event button each show the waiting UI, then the connection
        // panel, and leave the mode at normal.
        foreach (Action press in new Action[] { Menu.LeftButton, Menu.BelowButton })
        {
            press();
            Assert.True(waiting.IsActive());
            Play.Until(() => message.gameObject.activeSelf && !waiting.IsActive());
            Assert.False(waiting.IsActive());
            Assert.True(Panel("connectionPanel").activeSelf);
            Assert.Equal(GameMode.normal, Menu.currentSelectedMode);
            message.Close();
            Play.Frames(0.5f);
        }

        using (TimeServer server = new TimeServer(DateTime.UtcNow))
        {
            // With 190 normal levels, lock 0 is open and locks 1 to 3 are shown. Lock 1 asks for
            // LEVEL 209, and only lock 1 shows the normal-mode button.
            Play.Boot(folder => FinishNormal(190));
            Menu.LeftButton();
            Play.Until(() => Menu.currentSelectedMode == GameMode.hardest);
            // Switching the holder away and back must end on the hardest holder and title.
            Menu.levelButtonManager.SetHolder(GameMode.normal);
            Menu.levelButtonManager.SetHolder(GameMode.hardest);
            Play.Frames(1f);
            Assert.True(Scenes.Get<Transform[]>(Menu.levelButtonManager, "holders")[1].gameObject.activeSelf);
            Assert.Equal(GameMode.hardest, Menu.currentSelectedMode);
            Assert.True(Scenes.Get<Transform[]>(Menu, "titles")[1].gameObject.activeSelf);
            var locks = Menu.levelButtonManager.chapterLockPanels;
            Assert.False(locks[0].gameObject.activeSelf);
            Assert.Equal(new[] { true, true, true }, locks.Skip(1).Take(3).Select(l => l.gameObject.activeSelf));
            Assert.Contains("LEVEL 209", Scenes.Get<Text>(locks[1], "text").text);
            Assert.Equal(new[] { true, false }, locks.Skip(1).Take(2).Select(l => Scenes.Get<GameObject>(l, "normalModeBtn").activeSelf));
            Assert.False(Controller.Instance.messagePanel.gameObject.activeSelf);

            // With the time server gone, regaining focus drops back to normal mode and shows the
            // connection panel.
            server.Dispose();
            Engine.SendToAll("OnApplicationFocus", true);
            Play.Until(() => Menu.currentSelectedMode == GameMode.normal);
            Assert.True(Panel("connectionPanel").activeSelf);
        }
        Play.NoErrors();
    }

    [Fact]
    public void EventsWaitForLevel161ChristmasGivesItsPresentOnceAndThePickSurvivesARestart()
    {
        // The name of the active Text among the event buttons shows which event is picked.
        string Shown() => Array.Find(Scenes.Get<Transform>(Menu, "eventButtonsHolder").GetComponentsInChildren<Text>(), t => t.gameObject.activeSelf).name;
        using (new TimeServer(DateTime.UtcNow))
        {
            Play.Boot();
            MessagePanel message = Controller.Instance.messagePanel;
            // With no finished levels, the first challenge and halloween days each answer with a
            // LEVEL 161 message, and the mode stays normal.
            Play.Until(() => Scenes.Get<Text>(Menu.levelButtonManager.buttons[2][0], "statusText").text.Contains("READY"));
            foreach (GameMode mode in new[] { GameMode.challenge, GameMode.halloween })
            {
                Menu.levelButtonManager.buttons[(int)mode][0].Select();
                Assert.True(message.gameObject.activeSelf);
                Assert.Contains("LEVEL 161", Scenes.Get<Text>(message, "header").text);
                message.Close();
                Play.Frames(1f);
            }
            Assert.Equal(GameMode.normal, Menu.currentSelectedMode);

            EventSelectionPanel events = message.transform.parent.GetComponentInChildren<EventSelectionPanel>(true);
            events.Active();
            // One step right puts dot 1 at full alpha and the holder at -200.
            events.OnRight();
            Play.Frames(1f);
            Image[] dots = Scenes.Get<Image[]>(events, "dots");
            Assert.Equal(new[] { 0.3f, 1f, 0.3f }, Array.ConvertAll(dots, d => d.canvasAlpha));
            Assert.Equal(-200f, Scenes.Get<RectTransform>(events, "holder").localPosition.x);
            // A left then a right within the same frame leaves the holder at 0.
            events.OnLeft();
            events.OnRight();
            Play.Frames(1f);
            Assert.Equal(0f, Scenes.Get<RectTransform>(events, "holder").localPosition.x);
            events.OnRight();
            Play.Frames(1f);
            events.SelectEvent();
            Assert.Equal((GameMode.christmas, "christmasButton"), (Menu.currentEvent, Shown()));

            int hints = PrefInfo.GetTotalHint();
            // Two visits to christmas mode with a HotStart between them: the hint is added once,
            // and the present box shows only on the first visit.
            for (int visit = 0; visit < 2; visit++)
            {
                Menu.BelowButton();
                Play.Until(() => Menu.currentSelectedMode == GameMode.christmas);
                Play.Frames(1f);
                Assert.Equal(hints + 1, PrefInfo.GetTotalHint());
                Assert.Equal(visit == 0, Controller.Instance.presentBoxMenu.gameObject.activeSelf);
                Controller.Instance.presentBoxMenu.OpenPresent();
                Menu.HotStart();
                Play.Frames(3f);
            }

            string prefs = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            // A new boot with a copy of the saved prefs keeps christmas as the event and shows its
            // panel.
            Play.Boot(folder => File.Copy(prefs, Path.Combine(folder, "playerprefs.json")));
            Assert.Equal((GameMode.christmas, "christmasButton", true), (Menu.currentEvent, Shown(), Play.Find<XmasPanel>() != null));
        }
        Play.NoErrors();
    }

    [Fact]
    public void ChapterLocksOpenAtTheirNormalLevel()
    {
        Play.Boot();
        ChapterLockPanel panel = Menu.levelButtonManager.chapterLockPanels[1];
        // Lock 1 reports true and stays shown at normal level 208, and it hides at 209.
        Assert.True(panel.Check(208));
        Assert.True(panel.gameObject.activeSelf);
        Assert.False(panel.Check(209));
        Assert.False(panel.gameObject.activeSelf);
        // Set up for hardest with the count of entries in UnlockJson, the lock reports true at
        // 700.
        panel.SetUp(Scenes.UnlockJson.Split(',').Length, GameMode.hardest);
        Assert.True(panel.Check(700));
    }
}
