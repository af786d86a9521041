/*
 * Fills one chapter entry in the level-select list: star count out of three per level, a name
 * chosen by game mode, and a completed mark once every level of the chapter is unlocked. SetUp and
 * Notify switch between the first two child objects; SetUp also forwards the mode to every
 * UIComponent on the object. Clean refreshes stars and the completed mark. ShowAll and HideAll
 * toggle the chapter's LevelButtons, each guarded by isShowing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChapterInfo : MonoBehaviour, ICleanable
{
    [SerializeField]
    private Text chapterName;
    [SerializeField]
    private Text medalText;
    [SerializeField]
    private GameObject completedMark;
    public List<LevelButton> levels = new List<LevelButton>();

    private int chapter;

    public GameMode mode;

    [SerializeField]
    private UIComponent[] component;

    public bool isShowing = true;
    private void Awake()
    {
        // The level list is emptied on Awake and expected to be refilled with this chapter's
        // buttons before SetUp or Clean count them.
        component = GetComponents<UIComponent>();
        levels.Clear();
    }

    public void Reset()
    {
    }

    public void Notify()
    {

        // Notify shows the second child and hides the first, the reverse of SetUp.
        this.transform.GetChild(1).gameObject.SetActive(true);
        this.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void SetUp(int chapter, Color color, GameMode mode)
    {
        this.transform.GetChild(1).gameObject.SetActive(false);
        this.transform.GetChild(0).gameObject.SetActive(true);
        this.mode = mode;
        this.chapter = chapter;

        int total = Controller.GetTotalLevelPerChapter(mode);

        // Text reads stars earned over three per level, e.g. 20 levels per chapter gives "x/60".
        medalText.text = PrefInfo.GetTotalStarForChapter(chapter, mode) + "/" + (total * 3);
        chapterName.color = color;


        if (mode.Equals(GameMode.normal))
        {
            // Chapter numbers are one-based here, so chapter 1 takes themeMaterials[0].
            chapterName.text = Controller.Instance.themeMaterials[chapter-1].name;
        }
        else if(mode.Equals(GameMode.valentine))
        {
            chapterName.text = "Chocolate " + chapter;
        }
        else
        {
            // Other modes use the name listed for the mode's enum value, followed by the chapter
            // number.
            chapterName.text = Controller.chapterNames[(int)mode] + " " + chapter;
        }

       
        int unlockedCount = 0;
        try {
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].isUnlocked == true) unlockedCount++;
            }
        } catch { }
        

        // The mark counts unlocked levels, not completed ones, against the per-chapter level
        // total.
        if (unlockedCount >= Controller.GetTotalLevelPerChapter(mode))
        {
            completedMark.active = true;
        }
        else completedMark.active = false;

        for(int i =0; i < component.Length;i++)
        {
            component[i].SetUp();
            component[i].Change(mode);
        }
    }

    public void ShowAll(int currentLevel)
    {
        // isShowing starts true, so ShowAll does nothing until HideAll has run once.
        if (isShowing == true) return;
        isShowing = true;

        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].Active(currentLevel);
        }
    }
    
    public void HideAll()
    {
        if(isShowing == false) return;
        isShowing = false;

        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].Hide();
        }
    }



    public void Clean()
    {
        int total;
        try
        {
            total = Controller.GetTotalLevelPerChapter(mode);

            medalText.text = PrefInfo.GetTotalStarForChapter(chapter, mode) + "/" + (total * 3);

        }
        catch
        {
            // If the mode lookup or star total throws, the medal text falls back to "0/0".
            medalText.text = "0/0";
        }

       
        int unlockedCount = 0;


        try
        {
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].isUnlocked == true) unlockedCount++;
            }
        }
        catch { }


        if (unlockedCount >= Controller.GetTotalLevelPerChapter(mode))
        {
            completedMark.active = true;
        }
        else completedMark.active = false;
    }
}
