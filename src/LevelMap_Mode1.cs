/*
 * Star-collecting rules: each Check counts one collected star, and reaching totalStar computes the
 * medal and finishes the level.
 */
using UnityEngine;

public class LevelMap_Mode1:LevelMap
{
    public int totalStar = 1;
    public int totalPossibleSlice = 1;
    public int currentTotalSlice;
    public int currentTotalStar;

    /// <summary>
    /// Starts at 3 and loses one per slice beyond totalPossibleSlice, at most two; e.g. 4 slices
    /// against 2 allowed give 1. Missing stars give 0, and the result is stored for the selected
    /// mode.
    /// </summary>
    public override void CalculateMedal()
    {
        int result = 3;

        int left = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        result -= left;
        if (currentTotalStar < totalStar)
            result = 0;

        totalEarnedStar = result;
        PrefInfo.SetTotalStarForLevel(levelData.level, result, GameController.Instance.selectedLevelData.mode);
    }

    /// <summary>
    /// With sliceLimit, slicing is allowed only while fewer than totalPossibleSlice slices are
    /// used; otherwise always.
    /// </summary>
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

    /// <summary>
    /// Counts the star, refreshes the display, then finishes once the count reaches totalStar.
    /// </summary>
    public override void Check()
    {
        currentTotalStar++;
        SetRequirement();
        if (currentTotalStar >= totalStar)
        {
            CalculateMedal();
            Finish();

        }
    }

    /// <summary>
    /// Under sliceLimit the count stops at totalPossibleSlice, so CalculateMedal then never
    /// deducts.
    /// </summary>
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

    public override void OnBlockDetroyed(Block block, float mass)
    {

    }

    /// <summary>
    /// Called from Clean so a new SetUp starts with zero slices and stars.
    /// </summary>
    public override void OnClean()
    {
        this.currentTotalSlice = 0;
        this.currentTotalStar = 0;
    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {
    }

    public override void SetRequirement()
	{
		GameController.Instance.ui.SetRequirement_Mode1 (currentTotalSlice,totalPossibleSlice,currentTotalStar,totalStar,sliceLimit);
	}
}
