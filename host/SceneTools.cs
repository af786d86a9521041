/*
 * Adds the language picker and its generated language sheet. It then adds small tools and
 * decorations: a hint maker, a scene-reload helper, the menu title and sale tag, a secret header,
 * and a snail tied to the hint and skip buttons. It also creates the inactive halloween and xmas
 * decorations that BuildModes later looks up by name.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] Languages = { "English", "French", "German" };

    /// <summary>
    /// The language picker with its translatable labels, and the small tools and decorations.
    /// </summary>
    static void BuildTools(Transform canvas, Transform managers, MenuController menu, GameController game)
    {
        LanguagePicker picker = Make<LanguagePicker>("LanguagePicker", canvas.Find("Settings") ?? canvas);
        Transform holder = Obj("Holder", picker.transform).transform;
        Set(picker, "holder", holder);
        for (int i = 0; i < Languages.Length; i++)
        {
            // The loop variable is copied so each button's listener selects its own index rather
            // than the final value of i.
            int index = i;
            Button option = Make<Button>(Languages[i], holder);
            Make<Text>("Label", option.transform).text = Languages[i];
            option.onClick.AddListener(() => picker.Select(index));
        }
        Text[] labels = { Make<Text>("Title", picker.transform), Make<Text>("OK", picker.transform) };
        labels[0].text = "LANGUAGE";
        labels[1].text = "OK";
        LanguageManager languages = managers.GetComponentInChildren<LanguageManager>(true);
        // Language components are added in label order, Title then OK, which matches the order of
        // the strings in every language row below.
        Set(languages, "components", labels.Select(l => l.gameObject.AddComponent<LanguageComponent>()).ToArray());
        LanguageData sheet = ScriptableObject.CreateInstance<LanguageData>();
        // Each row holds its id and every label's current text tagged with that language. French,
        // for example, gets "LANGUAGE (French)" and "OK (French)".
        sheet.data = Languages.Select((name, id) => new LangData { id = id, language = name, datas = labels.Select(l => l.text + " (" + name + ")").ToList() }).ToList();
        Set(languages, "languageData", sheet);

        Transform hints = Make<hintmaker>("HintMaker", game.transform).transform;
        Transform pair = Obj("HintPair", hints, false).transform;
        Obj("A", pair);
        Obj("B", pair);
        Make<ReloadSceneOnKeyDown>("ReloadScene");
        // The title's scroll view is the content rect that BuildMenu stored on the button manager,
        // so BuildMenu must run first.
        Set(Slot(menu, "title", menu.transform).AddComponent<TitleOpenning>(), "scrollView", Get<RectTransform>(menu.levelButtonManager, "_transform"));
        Slot(menu, "premiumButton", menu.transform).AddComponent<SaleTag>();
        SecretHeader header = Make<SecretHeader>("SecretHeader", menu.transform);
        header.ani = Make<SkeletonGraphic>("Skeleton", header.transform);
        SnailInGame snail = Make<SnailInGame>("Snail", game.ui.transform);
        Set(snail, "hintBtn", Animated(Slot(game.ui, "hintButtonPanel", game.ui.transform)));
        Set(snail, "skipBtn", Animated(Slot(game.ui, "skipButtonPanel", game.ui.transform)));

        GhostDecorate2 halloween = Make<GhostDecorate2>("Halloween", canvas, false);
        Set(halloween, "objs", Enumerable.Range(0, 2).Select(i => Make<GhostDecorate>("Ghost " + i, halloween.transform, false).gameObject).ToArray());
        // Iterating a Transform yields its direct children, so each of the two ghosts gets one
        // inactive GhostDecorate3 child.
        foreach (Transform ghost in halloween.transform)
        {
            Make<GhostDecorate3>("Ghost", ghost, false);
        }
        XmasPanel xmas = Make<XmasPanel>("Xmas", canvas, false);
        Set(xmas, "objs", new[] { Obj("Snowman", xmas.transform, false), Obj("Tree", xmas.transform, false) });
    }

    /// <summary>
    /// The object in a serialized field (a GameObject or a component's object), made here when nothing set it yet.
    /// </summary>
    static GameObject Slot(Component owner, string field, Transform parent)
    {
        Object value = Get<Object>(owner, field);
        // `!value` treats destroyed objects as empty too. The new object is named after the field
        // and takes the field's type.
        if (!value)
        {
            System.Type type = Field(owner.GetType(), field).FieldType;
            GameObject made = Obj(field, parent);
            Set(owner, field, value = type == typeof(GameObject) ? made : made.AddComponent(type));
        }
        // A GameObject field returns itself, and a component field returns the object it sits on.
        return value as GameObject ?? ((Component)value).gameObject;
    }

    static Animator Animated(GameObject go)
    {
        return go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
    }
}
