/*
 * Checks the language picker and two authoring tools: hintmaker, which copies a hint pair and
 * places its ends by dragging, and SpineSkeletonFlipClip, whose playables get their own behaviour.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class ToolTests
{
    [Fact]
    public void PickingALanguagePushesItsStringsToEveryLabel()
    {
        Play.Boot();
        Controller.Instance.menuController.settings.Active();
        Play.Frames(0.1f);
        LanguagePicker picker = Play.Find<LanguagePicker>();
        // Languages come in this order, so holder child 1 is French.
        Assert.Equal(new[] { "English", "French", "German" }, Scenes.Get<System.Collections.Generic.List<string>>(picker, "languages"));

        Scenes.Get<Transform>(picker, "holder").GetChild(1).GetComponent<Button>().onClick.Invoke();
        LanguageComponent[] labels = Scenes.Get<LanguageComponent[]>(LanguageManager.Instance, "components");
        // Every registered label shows its French string after the click.
        Assert.Equal(new[] { "LANGUAGE (French)", "OK (French)" }, labels.Select(l => l.GetComponent<Text>().text));
        Play.NoErrors();
    }

    [Fact]
    public void HintMakerCopiesThePairAndFlipClipCopiesItsTemplate()
    {
        Play.Boot();
        // Until the host has level maps, the maker runs as in a level: a selected map and the game shown.
        LevelMap map = Scenes.Make<LevelMap_Mode1>("Map");
        map.levelData = new LevelData(3, GameMode.normal);
        GameController.Instance.levelGenerator.selectedLevelMap = map;
        GameController.Instance.Active();
        Play.Frames(0.1f);
        hintmaker maker = Play.Find<hintmaker>();

        // V makes an active copy named after the selected level, LEVEL 3.
        Commands.Press(KeyCode.V);
        Transform copy = maker.transform.GetChild(1);
        Assert.Equal("LEVEL 3", copy.name);
        Assert.True(copy.gameObject.activeSelf);
        // The drag's start places the copy's first end and its end the second, both at z 0.
        Commands.Drag(new Vector2(1, 2), new Vector2(-2, -1));
        Assert.Equal(new Vector3(1, 2, 0), copy.GetChild(0).position);
        Assert.Equal(new Vector3(-2, -1, 0), copy.GetChild(1).position);

        // After C, a drag leaves the copy where it was.
        Commands.Press(KeyCode.C);
        Commands.Drag(new Vector2(3, 3), new Vector2(4, 4));
        Assert.Equal(new Vector3(1, 2, 0), copy.GetChild(0).position);
        Play.NoErrors();

        SpineSkeletonFlipClip clip = ScriptableObject.CreateInstance<SpineSkeletonFlipClip>();
        // The behaviour made for the playable is a separate object from the template, so setting
        // flipX on it leaves template.flipX false.
        SpineSkeletonFlipBehaviour made = ((ScriptPlayable<SpineSkeletonFlipBehaviour>)clip.CreatePlayable(new PlayableGraph(), null)).GetBehaviour();
        made.flipX = true;
        Assert.NotSame(clip.template, made);
        Assert.False(clip.template.flipX);
    }
}
