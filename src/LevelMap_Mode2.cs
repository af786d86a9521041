/*
 * Mass-delivery rules: destroying a block of the target type reports a mass, and once it reaches
 * totalMass the medal is computed and the level finishes once per run. The first time this mode's
 * goal is displayed on a device, SetRequirement also opens a tutorial message.
 */
using UnityEngine;

public class LevelMap_Mode2:LevelMap
{
    /// <summary>
    /// Inside this class totalMass names this int target, hiding the inherited per-type dictionary.
    /// </summary>
    public int totalMass = 100;
    public int totalPossibleSlice;
    public int currentTotalSlice;
    public float currentTotalMass;

    public BlockType type;

    /// <summary>
    /// Keeps Check from finishing twice in one run; OnClean resets it.
    /// </summary>
    bool isWon;

    public override void CalculateMedal()
    {
        int result = 3;

        int left = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        result -= left;
        // The truncated mass is compared, e.g. 100.6 becomes 100 and still meets a target of 100.
        if ((int)currentTotalMass < totalMass)
            result = 0;

        totalEarnedStar = result;
        PrefInfo.SetTotalStarForLevel(levelData.level, result, GameController.Instance.selectedLevelData.mode);
    }

    public override bool CanSlice()
    {
        if (sliceLimit)
        {
            if (currentTotalSlice < totalPossibleSlice)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    public override void Check()
    {
        SetRequirement();
        // Refreshes the display on every call, but finishes only the first time the mass reaches
        // the target.
        if (currentTotalMass >= totalMass && !isWon)
        {
            this.isWon = true;
            CalculateMedal();
            Finish();
        }
    }

    public override void DoSlice()
    {
        if (sliceLimit)
        {
            if (currentTotalSlice < totalPossibleSlice)
            {
                currentTotalSlice++;
            }
        }
        else
            currentTotalSlice++;
    }

    public override void OnClean()
    {
        this.isWon = false;
        this.currentTotalSlice = 0;
        this.currentTotalMass = 0;
    }

    public override void SetRequirement()
	{
		GameController.Instance.ui.SetRequirement_Mode2 (currentTotalSlice,totalPossibleSlice,currentTotalMass,totalMass, type,sliceLimit);
        // The tutorial shows once per device, tracked by a PlayerPrefs key; the key is set only
        // after the message opens, so if anything throws the next call tries again.
        if (PlayerPrefs.GetInt("DidShowMode2Tut", 0) == 0)
        {
            try
            {
                // The color comes from the material at (int)type; for BlockType.None it is
                // replaced by a theme color, in normal mode that of chapter (level - 1) divided by
                // levels per chapter, e.g. level 25 with 12 per chapter gives chapter 2.
                Color col = Controller.Instance.themeMaterials[(int)type].color;
                if (type.Equals(BlockType.None))
                {
                    if (levelData.mode.Equals(GameMode.normal))
                    {
                        col = Controller.Instance.GetThemeColor((levelData.level - 1) / Controller.GetTotalLevelPerChapter(levelData.mode), levelData.mode);
                    }
                    else
                    {
                        col = Controller.Instance.GetThemeColor(levelData.mode);
                    }
                }

                Controller.Instance.messagePanel.Mode2Tut(totalMass,col);

                Controller.Instance.messagePanel.Active();
                PlayerPrefs.SetInt("DidShowMode2Tut", 1);
            }
            catch { }
        }
    }

    /// <summary>
    /// Only blocks of the target type count; the reported mass replaces currentTotalMass rather
    /// than adding to it, then Check decides the win.
    /// </summary>
    public override void OnBlockDetroyed(Block block, float mass)
    {
        if (block.type.Equals(type))
        {
            this.currentTotalMass = mass;
            SoundManager.Instance.PlaySFX(SFX.magical, 0.5f);
            Check();
        }
    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {

    }
}
