using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The buttons HintManager greys out and labels with the ad cooldown, in its order: the hint
    /// popup's and the stuck popup's hint buttons, the result's free-hint (ad) button, the skip
    /// popup's and the stuck popup's skip buttons. The challenge scroller moves the camera.
    /// </summary>
    static void BuildHints(Transform canvas, Transform managers, GameUI ui)
    {
        string[,] buttons = { { "HintPanel", "UseHintButton", "HINT" }, { "HintPanel_Stuck", "HintButton", "HINT" }, { "ResultPanel", "FreeHintButton", "FREE HINT" },
            { "SkipPanel", "UseSkipButton", "SKIP" }, { "HintPanel_Stuck", "SkipButton", "SKIP" } };
        Image[] panels = new Image[5];
        Text[] texts = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            panels[i] = Make<Image>(buttons[i, 1], canvas.Find(buttons[i, 0]));
            panels[i].sprite = new Sprite { name = "Button" };
            texts[i] = Make<Text>("Label", panels[i].transform);
            texts[i].text = buttons[i, 2];
        }
        HintManager hints = managers.Find("HintManager").GetComponent<HintManager>();
        Set(hints, "texts", texts);
        Set(hints, "buttonPanels", panels);
        Set(hints, "disableSprite", new Sprite { name = "ButtonDisabled" });
        Set(hints, "disableSprite2", new Sprite { name = "AdButtonDisabled" });
        canvas.Find("ResultPanel").GetComponent<ResultPanel>().freeHintButton = panels[2].gameObject;
        Slider scroller = Make<Slider>("Scroller", ui.transform);
        scroller.onValueChanged.AddListener(value => ui.OnScroll());
        Set(ui, "scroller", scroller);
    }

    /// <summary>
    /// A challenge day is a tall map: a ledge high up and a second hint step beside it, so paid
    /// hints reveal the steps one by one.
    /// </summary>
    static void ChallengeSteps(Transform template)
    {
        Transform hints = template.Find("Hint");
        int steps = hints.GetComponents<Hint>().Length;
        Obj("Ledge", template.Find("Static"), true, typeof(SpriteRenderer), typeof(BoxCollider2D)).transform.localPosition = new Vector3(0f, 14f);
        Transform pair = Obj("Pair", hints).transform;
        pair.SetSiblingIndex(steps);
        Obj("A", pair).transform.localPosition = new Vector3(-1f, 10f);
        Obj("B", pair).transform.localPosition = new Vector3(1f, 10f);
        hints.gameObject.AddComponent<Hint>().index = steps;
    }
}
