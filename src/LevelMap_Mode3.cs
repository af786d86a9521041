/*
 * Star-box rules: each destroyed star box counts only after a 1.7-second delay, and when the count
 * equals totalStarBox the medal is computed and the level finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelMap_Mode3 : LevelMap
{
    public int totalStarBox = 1; 
    public int totalPossibleSlice;
    public int currentTotalSlice;
    public int currentTotalStarBox;

    /// <summary>
    /// Set by OnClean so a pending Checking coroutine stops without counting after the map is
    /// reset.
    /// </summary>
    bool cleaning;

    /// <summary>
    /// Starts at 3 and loses one per slice over the allowance, at most two, e.g. 3 slices against 1
    /// allowed give 1; any star box left gives 0.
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
        this.currentTotalStarBox++;
        SetRequirement();
        // Uses equality, so the level finishes only at the step where the count reaches the total.
        if (this.currentTotalStarBox == this.totalStarBox)
        {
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
        cleaning = true;

        currentTotalSlice = 0;
        currentTotalStarBox = 0;
    }

    public override void SetRequirement()
    {
        GameController.Instance.ui.SetRequirement_Mode3(currentTotalSlice, totalPossibleSlice, currentTotalStarBox, totalStarBox, sliceLimit);
    }

    public override void OnBlockDetroyed(Block block, float mass)
    {
    }

    /// <summary>
    /// The count is deferred to the Checking coroutine instead of done here.
    /// </summary>
    public override void OnStarBoxDestroyed(StarBox starBox)
    {
        StartCoroutine(Checking());
    }

    /// <summary>
    /// Uses scaled deltaTime, so the countdown halts while timeScale is 0. It clears cleaning on
    /// start, so only a Clean after this point cancels it.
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
