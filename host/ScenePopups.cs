/*
 * Fills named fields of popups and managers that BuildGame already created, finding each by its
 * object name under the canvas or the managers. It must therefore run after them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The leaderboard id, the kid-mode marks of settings, the rate panel's sub-panels and feedback
    /// options, the exit dialog's hidden code panel, and ad placements in popups.
    /// </summary>
    static void BuildPopups(Transform canvas, Transform managers)
    {
        Set(managers.Find("LeaderBoardManager").GetComponent<LeaderBoardManager>(), "LEADERBOARD_SCORE_CLASSIC", "classic_total_medals");
        Transform settings = canvas.Find("Settings");
        Set(settings.GetComponent<Settings>(), "kidModeOnObj", Obj("KidModeOn", settings, false));
        Set(settings.GetComponent<Settings>(), "kidModeOffObj", Obj("KidModeOff", settings));
        Rate rate = canvas.Find("Rate").GetComponent<Rate>();
        Set(rate, "ratePanel", Obj("RatePanel", rate.transform));
        Set(rate, "exitPanel", Obj("ExitPanel", rate.transform, false));
        GameObject feedback = Obj("FeedbackPanel", rate.transform, false);
        Set(rate, "feedbackPanel", feedback);
        // Range(1, 4) yields Option1 through Option4 under the inactive feedback panel.
        Set(rate, "toggles", Enumerable.Range(1, 4).Select(i => Make<Toggle>("Option" + i, feedback.transform)).ToArray());
        Exit exit = canvas.Find("Exit").GetComponent<Exit>();
        GameObject codePanel = Obj("CodePanel", exit.transform, false);
        Set(exit, "bdPanel", codePanel);
        Set(exit, "keyIF", Make<InputField>("KeyField", codePanel.transform));
        foreach (string popup in new[] { "Settings", "ResultPanel", "HintPanel", "SkipPanel" })
        {
            // Each ad placement goes under the popup whose object carries that popup's type name,
            // as BuildGame named them.
            Make<AdsPlacement>("AdsPlacement", canvas.Find(popup));
        }
    }
}
