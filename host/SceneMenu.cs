/*
 * Builds the level-select menu as an inactive object under the canvas. It holds a sized rect whose
 * content object carries the button manager, with one holder per game mode beneath it. Each holder
 * that gets a grid receives chapter headers and level buttons, and the daily-challenge buttons
 * also get time and status texts.
 */
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static MenuController BuildMenu(Transform canvas)
    {
        MenuController menu = Make<MenuController>("Menu", canvas, false);
        // Passing RectTransform to the GameObject constructor makes the object use it in place of
        // a plain Transform, so GetComponent finds it.
        RectTransform rect = Obj("MenuRect", menu.transform, true, typeof(RectTransform)).GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(345f, 600f);
        Set(menu, "rectTransform", rect);
        Set(menu, "titleTransform", Obj("TitleRect", menu.transform, true, typeof(RectTransform)).GetComponent<RectTransform>());
        LevelButtonManager manager = Obj("Content", rect, true, typeof(RectTransform)).AddComponent<LevelButtonManager>();
        menu.levelButtonManager = manager;
        // The manager's _transform is the content rect itself. BuildTools later reads it back with
        // Get to serve as the title's scroll view.
        Set(manager, "_transform", manager.GetComponent<RectTransform>());
        Set(menu, "menuHolderTransform", manager.transform);
        Transform[] holders = new Transform[Controller.TOTAL_MODE];
        for (int mode = 0; mode < holders.Length; mode++)
        {
            holders[mode] = Obj("Holder " + (GameMode)mode, manager.transform, true, typeof(RectTransform)).transform;
        }
        Set(manager, "holders", holders);
        // Holders are filled by mode index. Normal gets 25 chapters of 28 buttons, hardest 9 of 6
        // with lock panels, and challenge 1 of 26. Holder 4 gets no grid here.
        Grid<LevelButton>(holders[0], 25, 28, false);
        Grid<HardestLevelButton>(holders[1], 9, 6, true);
        Grid<DailyChallengeLevelButton>(holders[2], 1, 26, false);
        foreach (DailyChallengeLevelButton day in holders[2].GetComponentsInChildren<DailyChallengeLevelButton>(true))
        {
            // Slot creates the time or state panel only if that field is still empty, and the text
            // then goes under that panel.
            Set(day, "timeText", Make<UnityEngine.UI.Text>("Time", Slot(day, "timePanel", day.transform).transform));
            Set(day, "statusText", Make<UnityEngine.UI.Text>("Status", Slot(day, "statePanel", day.transform).transform));
        }
        Grid<ThemedLevelButton>(holders[3], 2, 16, false);
        Grid<ThemedLevelButton>(holders[5], 2, 16, false);
        Grid<ThemedLevelButton>(holders[6], 2, 16, false);
        return menu;
    }

    /// <summary>
    /// A mode's holder: per chapter its header, its level buttons and, for hardest, its lock panel.
    /// </summary>
    static void Grid<T>(Transform holder, int chapters, int levels, bool lockPanels) where T : LevelButton
    {
        for (int chapter = 0; chapter < chapters; chapter++)
        {
            // Headers are numbered from 1. Each chapter adds its header, then its buttons, then an
            // optional lock panel to the same holder, so sibling order follows that sequence.
            ChapterInfo info = Make<ChapterInfo>("Chapter " + (chapter + 1), holder);
            Obj("View", info.transform);
            Obj("Notice", info.transform, false);
            for (int level = 0; level < levels; level++)
            {
                T button = Make<T>("Level", holder);
                Set(button, "panel", Make<UnityEngine.UI.Image>("Panel", button.transform));
                Set(button, "stars", new[] { 0, 1, 2 }.Select(i => Make<UnityEngine.UI.Image>("Star" + i, button.transform).gameObject).ToArray());
            }
            if (lockPanels)
            {
                Make<ChapterLockPanel>("Lock", holder);
            }
        }
    }
}
