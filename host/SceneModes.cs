/*
 * Wires the seasonal-event parts of the menu, the theme manager, the event selection panel and
 * both present boxes. It finds managers and panels by object name, so BuildGame must already have
 * created them. It relies on BuildTools having made the "Halloween" and "Xmas" decorations.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The connection check's address (the GAME_CONNECTION_URL setting; unset means offline), the
    /// event buttons and decorations, the event selection pages and the present boxes.
    /// </summary>
    static void BuildModes(Transform managers, Transform canvas, Controller controller)
    {
        Set(managers.Find("MasterControl").GetComponent<MasterControl>(), "connectionCheckUrl", Environment.GetEnvironmentVariable("GAME_CONNECTION_URL") ?? "");
        MenuController menu = controller.menuController;
        string[] modes = Enum.GetNames(typeof(GameMode));
        Transform eventButtons = Obj("EventButtons", menu.transform).transform;
        Set(menu, "eventButtonsHolder", eventButtons);
        menu.currentEvent = GameMode.halloween;
        // Skipping up to halloween's index leaves the modes from halloween onward. Only the button
        // matching currentEvent starts active.
        foreach (string mode in modes.Skip((int)GameMode.halloween))
        {
            Make<Text>(mode + "Button", eventButtons, mode == menu.currentEvent.ToString()).text = mode.ToUpper();
        }
        ModeThemeComponent[] themes = modes.Select(mode => new ModeThemeComponent()).ToArray();
        for (int i = 0; i < themes.Length; i++)
        {
            // Halloween and christmas look up the decorations that BuildTools created under the
            // canvas. When a lookup finds nothing, a new inactive "<mode> Decor" object under the
            // menu stands in.
            Transform decor = canvas.Find((GameMode)i == GameMode.halloween ? "Halloween" : (GameMode)i == GameMode.christmas ? "Xmas" : "");
            Set(themes[i], "components", new[] { decor ? decor.gameObject : Obj(modes[i] + " Decor", menu.transform, false) });
            if ((GameMode)i == menu.currentEvent)
            {
                // The current event's decoration was created inactive, so it is switched on here.
                decor.gameObject.SetActive(true);
            }
        }
        Set(managers.Find("ThemeManager").GetComponent<ThemeManager>(), "componentsForTheme", themes.ToList());

        EventSelectionPanel panel = canvas.Find("EventSelectionPanel").GetComponent<EventSelectionPanel>();
        RectTransform pages = Obj("Pages", panel.transform, true, typeof(RectTransform)).GetComponent<RectTransform>();
        Set(panel, "holder", pages);
        Set(panel, "dots", new[] { "HALLOWEEN", "CHRISTMAS", "VALENTINE" }.Select((name, i) =>
        {
            Text page = Make<Text>(name, pages);
            page.text = name;
            // Pages sit 200 units apart along x, at 0, 200 and 400, and each one gets a matching
            // dot image.
            page.transform.localPosition = new Vector3(200f * i, 0f);
            return Make<Image>("Dot " + name, panel.transform);
        }).ToArray());
        foreach (PresentBox box in new[] { controller.presentBox, controller.presentBoxMenu })
        {
            GameObject present = Obj("Present", box.transform);
            present.AddComponent<Animator>();
            Set(box, "presentBox", present);
            Set(box, "rewardBox", Obj("Reward", box.transform, false));
        }
    }
}
