/*
 * Checks the normal-mode level grid after 30 finished levels, two of them starred. It covers
 * chapter names and medal totals, button colors and stars, and the hand pointer pulsing on the
 * next level. It also checks which chapters stay active while scrolling and the scroll back to the
 * current chapter. Panel and Stars read a button's private panel image and star objects by level
 * number.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void GridShowsProgressAndScrollsBetweenChapters()
    {
        Play.Boot(folder =>
        {
            for (int level = 1; level <= 30; level++)
            {
                PrefInfo.SetLevelFinished(level, GameMode.normal);
            }
            PrefInfo.SetTotalStarForLevel(1, 3, GameMode.normal);
            PrefInfo.SetTotalStarForLevel(2, 2, GameMode.normal);
        });
        Controller controller = Controller.Instance;
        MenuController menu = MenuController.Instance;
        LevelButtonManager grid = menu.levelButtonManager;
        ChapterInfo first = grid.chapters[0][0], second = grid.chapters[0][1];
        Assert.Equal("Theme 1", Scenes.Get<Text>(first, "chapterName").text);
        // The 5 is the 3 + 2 saved stars.
        Assert.Equal("5/84", Scenes.Get<Text>(first, "medalText").text);
        Assert.True(Scenes.Get<GameObject>(first, "completedMark").activeSelf);
        Assert.Equal("Theme 2", Scenes.Get<Text>(second, "chapterName").text);
        Assert.False(Scenes.Get<GameObject>(second, "completedMark").activeSelf);

        LevelButton[] buttons = grid.buttons[0].ToArray();
        Color Panel(int level) => Scenes.Get<Image>(buttons[level - 1], "panel").color;
        GameObject[] Stars(int level) => Scenes.Get<GameObject[]>(buttons[level - 1], "stars");
        Assert.Equal(controller.themeMaterials[0].color, Panel(2));
        Assert.Equal(new[] { true, true, false }, Stars(2).Select(s => s.activeSelf));
        Assert.Equal(controller.themeMedalColors[0], Stars(2)[0].GetComponent<Image>().color);
        // Clean followed by SetUp must redraw the same color and stars.
        buttons[1].Clean();
        buttons[1].SetUp(buttons[1].levelData, grid, controller.themeMaterials[0].color, GameMode.normal);
        Assert.Equal(controller.themeMaterials[0].color, Panel(2));
        Assert.Equal(new[] { true, true, false }, Stars(2).Select(s => s.activeSelf));
        // Level 31 is the next to play and takes the second theme's color. Level 32 is locked and
        // gray. The pointer sits on 31 and pulses above scale 1.05 within 20 frames.
        Assert.Equal(controller.themeMaterials[1].color, Panel(31));
        Assert.Equal(Color.gray, Panel(32));
        Assert.Same(buttons[30].transform, HandPointer.Instance.transform.parent);
        float biggest = 0f;
        for (int i = 0; i < 20; i++, Engine.RunFrame(1f / 60))
        {
            biggest = Mathf.Max(biggest, buttons[30].transform.localScale.x);
        }
        Assert.True(biggest > 1.05f);

        Transform holder = Scenes.Get<Transform>(menu, "menuHolderTransform");
        // With chapters 525 apart past an offset of 420, this position is chapter 4. It and its
        // neighbours 3 and 5 stay active, and the background takes color 4.
        holder.localPosition = new Vector3(0f, 420f + 525f * 4);
        Play.Frames(2f);
        Assert.Equal(new[] { false, false, false, true, true, true, false }, grid.chapters[0].Take(7).Select(c => c.levels[0].gameObject.activeSelf));
        Assert.Equal(controller.backGroundColors[4].ToString(), Scenes.Get<Image>(menu, "backGroundImage").color.ToString());

        menu.ToCurrent();
        Play.Frames(2f);
        // ToCurrent scrolls to chapter 1, which holds level 31.
        Assert.Equal(420f + 525f, holder.localPosition.y, 1);
        holder.localPosition = Vector3.zero;
        menu.ToCurrent();
        // Pressing during the scroll from 0 stops it well short of 945.
        Input.SetMouseButton(0, true);
        Play.Frames(0.5f);
        Input.SetMouseButton(0, false);
        Assert.True(holder.localPosition.y < 300f);
        Play.NoErrors();
    }
}
