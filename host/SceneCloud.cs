/*
 * Builds the cloud-save, connection and Facebook prompt UI as named placeholder objects. Each one
 * comes from CloudLabel, and its result is handed to Set together with a field name of the owning
 * component.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The settings' save button, the cloud panel's labels, the message panel's connection page and
    /// the Facebook prompt's share, invite and fan page panels (in FacebookPanelType order).
    /// </summary>
    static void BuildCloud(Transform canvas, Transform managers, Controller controller)
    {
        Set(canvas.Find("Settings").GetComponent<Settings>(), "saveBtn", CloudLabel("SaveButton", canvas.Find("Settings"), "CLOUD SAVE"));
        CloudLabel("Title", controller.cloudSavingPanel.transform, "CLOUD SAVE");
        CloudLabel("SaveButton", controller.cloudSavingPanel.transform, "SAVE");
        CloudLabel("RetrieveButton", controller.cloudSavingPanel.transform, "RETRIEVE");
        // The connection page is built inactive, as are the Facebook panels below.
        Set(controller.messagePanel, "connectionPanel", CloudLabel("ConnectionPanel", controller.messagePanel.transform, "NO INTERNET CONNECTION", false));
        string[] prompts = { "SHARE THE GAME: 1 FREE HINT", "INVITE FRIENDS: 2 FREE HINTS", "LIKE OUR FAN PAGE: 1 FREE HINT" };
        Transform facebook = managers.Find("FacebookPanel");
        // Each panel's name is the prompt's first word plus "Panel". For example, "SHARE THE GAME:
        // 1 FREE HINT" gives "SHAREPanel".
        Set(facebook.GetComponent<FacebookPanel>(), "panels", prompts.Select(p => CloudLabel(p.Split(' ')[0] + "Panel", facebook, p, false)).ToArray());
    }

    /// <summary>
    /// Returns the holder object rather than its Text, so callers can pass it on as a GameObject.
    /// </summary>
    static GameObject CloudLabel(string name, Transform parent, string text, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        Make<Text>(name + "Text", go.transform).text = text;
        return go;
    }
}
