/*
 * Star-box rules matching the mode-3 map: each destroyed star box counts after a 1.7-second delay,
 * and reaching totalStarBox finishes the level. The goal display reuses the mode-3 requirement
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelMap_Mode4:LevelMap
{
    public int totalStarBox = 1;
    public int totalPossibleSlice ;
    public int currentTotalSlice;
    public int currentTotalStarBox;

    /// <summary>
    /// Raised by OnClean so a waiting Checking coroutine exits without counting a box from the
    /// previous run.
    /// </summary>
    bool cleaning;

    /// <summary>
    /// Example: 4 slices against 3 allowed cost one medal point, giving 2; a star box left unbroken
    /// gives 0.
    /// </summary>
    public override void CalculateMedal()
    {
        int result = 3;

        int left = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        result -= left;
        if (currentTotalStarBox < totalStarBox)
            result = 0;

        totalEarnedStar = result;
        PrefInfo.SetTotalStarForLevel(levelData.level, result, GameController.Instance.selectedLevelData.mode);
    }

    public override bool CanSlice()
    {
        if (this.sliceLimit)
        {
            if (this.currentTotalSlice < this.totalPossibleSlice)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    public override void Check()
    {
        this.currentTotalStarBox++;
        SetRequirement();
        // Finishes only when the count equals totalStarBox exactly.
        if (this.currentTotalStarBox == this.totalStarBox)
        {
            CalculateMedal();
            Finish();
        }
    }

    public override void DoSlice()
    {
        if (this.sliceLimit)
        {
            if (this.currentTotalSlice < this.totalPossibleSlice)
            {
                this.currentTotalSlice++;
            }
        }
        else
            this.currentTotalSlice++;
    }

    public override void OnClean()
    {
        cleaning = true;

        currentTotalSlice = 0;
        currentTotalStarBox = 0;
    }

    public override void SetRequirement()
	{
        // Shows slices and star boxes through the same panel method as mode 3.
        GameController.Instance.ui.SetRequirement_Mode3 (currentTotalSlice,totalPossibleSlice,currentTotalStarBox,totalStarBox,sliceLimit);
	}
    public override void OnBlockDetroyed(Block block, float mass)
    {
    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {
        StartCoroutine(Checking());
    }

    /// <summary>
    /// Waits 1.7 seconds of scaled time before counting, and abandons the count if Clean runs
    /// during the wait.
    /// </summary>
    IEnumerator Checking()
    {
        cleaning = false;

        float timer = 1.7f;
        while (timer > 0)
        {
            if (cleaning) yield break;
            timer -= Time.deltaTime;
            yield return null;
        }
        Check();
    }
}
