using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Player input typed on the console: "call Type.Method [int]" (a public method, as a button presses it),
/// "key Escape", "drag x1 y1 x2 y2" (world units),
/// "tick Toggle", "type InputField text", "focus false|true" (leaving and coming back),
/// "level n [mode]" (presses level n's button), "touch A B" (the first objects with those game components, or else
/// those names, come into contact through their first collider), "texts".
/// </summary>
public static class Commands
{
    static readonly ConcurrentQueue<string> pending = new ConcurrentQueue<string>();

    /// <summary>
    /// Answers that only the store or an ad service gives, and what they call next to grant goods; no button presses them.
    /// </summary>
    static readonly string[] serviceCallbacks =
    {
        "MasterControl.OnPurchased", "Purchaser.ProcessPurchase", "MasterAdsController.OnRewarded", "IronSourceAdManager.OnRewarded",
        "AdsManager.OnRewarded", "HintManager.GetMoreHint", "HintManager.GetMoreSkip", "ResultPanel.OnWatchAd", "HintManager.OnHint",
        "HintManager.OnSkip", "GameController.SkipLevel", "MasterAdsController.HideBanner", "AdsManager.HideBanner", "IronSourceAdManager.HideBanner",
        "AdsManager.ShowRewardedVideo", "AdsManager.ShowUnityAds", "AdsManager.ShowRewardedAdmob", "IronSourceAdManager.ShowRewardedVideo"
    };

    public static void ReadConsole()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            pending.Enqueue(line);
        }
    }

    public static void RunPending()
    {
        while (pending.TryDequeue(out string line))
        {
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "call":
                string[] parts = words[1].Split('.');
                Type type = typeof(Controller).Assembly.GetType(parts[0]);
                Component target = Object.FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType)
                    ?? Object.FindObjectsOfType<Component>(true).FirstOrDefault(type.IsInstanceOfType);
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).First(m => m.Name == parts[1] && m.GetParameters().Length == words.Length - 2
                    && !serviceCallbacks.Contains(target.GetType().Name + "." + m.Name) && !(target is AdsManager && m.Name.StartsWith("Handle")));
                method.Invoke(target, words.Skip(2).Select((w, i) => Convert.ChangeType(w, method.GetParameters()[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
                break;
            case "key":
                Press(Enum.Parse<KeyCode>(words[1], true));
                break;
            case "drag":
                Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)));
                break;
            case "tick":
                Object.FindObjectsOfType<UnityEngine.UI.Toggle>().First(t => t.name == words[1]).isOn ^= true;
                break;
            case "type":
                Object.FindObjectsOfType<UnityEngine.UI.InputField>().First(f => f.name == words[1]).text = string.Join(" ", words.Skip(2));
                break;
            case "focus":
                Engine.SendToAll("OnApplicationFocus", bool.Parse(words[1]));
                break;
            case "level":
                Controller.Instance.menuController.levelButtonManager.buttons[words.Length > 2 ? (int)Enum.Parse<GameMode>(words[2]) : 0][int.Parse(words[1]) - 1].Select();
                break;
            case "touch":
                Collider2D[] pair = words.Skip(1).Select(n => (Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == n)
                    ?? Object.FindObjectsOfType<Component>().First(c => c.name == n)).GetComponentInChildren<Collider2D>()).ToArray();
                Engine.ReportContact(pair[0], pair[1]);
                break;
            case "texts":
                foreach (UnityEngine.UI.Text text in Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => !string.IsNullOrEmpty(t.text)))
                {
                    Console.WriteLine(text.name + ": " + text.text);
                }
                break;
        }
    }

    /// <summary>
    /// Holds a key (or mouse button) down for one frame and lets it go.
    /// </summary>
    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.RunFrame(1f / 60);
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Presses the mouse at one world point, moves it over a few frames and releases it at the other.
    /// </summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        Camera camera = Camera.main;
        for (int i = 0; i <= 5; i++)
        {
            Input.mousePosition = camera.WorldToScreenPoint(Vector3.Lerp(from, to, i / 5f));
            Input.SetMouseButton(0, true);
            Engine.RunFrame(1f / 60);
        }
        Input.SetMouseButton(0, false);
        Engine.RunFrame(1f / 60);
    }
}
