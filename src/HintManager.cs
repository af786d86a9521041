/*
 * Tracks the player's stock of hints and skips, plus a shared cooldown for the rewarded-ad
 * fallback. Start loads both counts from PrefInfo and starts a once-per-second coroutine that
 * counts the cooldown down and writes it onto the buttons. UseHint and UseSkip spend a stored item
 * first; otherwise, once the cooldown has ended, they request a rewarded ad and restart the
 * cooldown. OnHint and OnSkip act on the level that GameController currently holds, and
 * GetMoreHint and GetMoreSkip add to the stock and refresh the UI.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class HintManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null for any caller that runs before this component starts.
    /// </summary>
    public static HintManager Instance;
    public int totalHint;
    public int totalSkip;
    LevelMap selectedLevelMap;
    public bool canWatchAd = false;
    public bool justWatchFreeHint = false;
    [SerializeField]
    float adRegenerateTime = 180;
    [SerializeField]
    Text[] texts;
    [SerializeField]
    Image[] buttonPanels;
    [SerializeField]
    Sprite disableSprite;
    [SerializeField]
    Sprite disableSprite2;
    [SerializeField]
    float timer;
    /// <summary>
    /// Holds the inspector values captured in Start, so each Counter tick can restore them before
    /// writing countdowns.
    /// </summary>
    List<string> defaultTexts = new List<string>();
    List<Sprite> defaultSprites = new List<Sprite>();
    void Start()
    {
        Instance = this;
        totalHint = PrefInfo.GetTotalHint();
        totalSkip = PrefInfo.GetTotalSkip();
        for (int i = 0; i < texts.Length; i++)
            defaultTexts.Add(texts[i].text);
        for (int i = 0; i < buttonPanels.Length; i++)
            defaultSprites.Add(buttonPanels[i].sprite);
        StartCoroutine(Counter());
    }
    /// <summary>
    /// Runs forever, ticking once per second of scaled time through WaitForSeconds.
    /// </summary>
    System.Collections.IEnumerator Counter()
    {
        while (true)
        {
            // Every tick first restores all buttons, so a countdown shown on one tick is cleared
            // once the timer ends or a stock is refilled.
            for (int i = 0; i < texts.Length; i++)
            {
                buttonPanels[i].sprite = defaultSprites[i];
                texts[i].text = defaultTexts[i];
            }
            // canWatchAd stays false until a tick finds the timer at zero. From 1 the timer drops
            // to 0 and shows "00:00", and only the next tick enables ads.
            if (timer > 0)
            {
                canWatchAd = false;
                timer--;
                if (PrefInfo.GetTotalHint() <= 0)
                {
                    // Buttons 0 and 1 show the countdown only when no hints are stored, and
                    // buttons 3 and 4 do the same for skips.
                    for (int i = 0; i < 2; i++)
                    {
                        buttonPanels[i].sprite = disableSprite;
                        // Minutes get a fixed leading "0", and seconds below 10 are padded. A
                        // remaining 64 reads "01:04" and 179 reads "02:59".
                        texts[i].text = "0" + (int)(timer / 60) + ":" + (timer % 60 < 10 ? "0" : "") + (timer % 60);
                    }
                }
                if (PrefInfo.GetTotalSkip() <= 0)
                {
                    for (int i = 3; i < 5; i++)
                    {
                        buttonPanels[i].sprite = disableSprite;
                        texts[i].text = "0" + (int)(timer / 60) + ":" + (timer % 60 < 10 ? "0" : "") + (timer % 60);
                    }
                }
                // Button 2 shows the countdown whenever the cooldown runs, whatever the stock.
                texts[2].text = "0" + (int)(timer / 60) + ":" + (timer % 60 < 10 ? "0" : "") + (timer % 60);
                buttonPanels[2].sprite = disableSprite2;
            }
            else
            {
                canWatchAd = true;
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Starts the cooldown. canWatchAd turns false on the next tick.
    /// </summary>
    public void ResetTimer()
    {
        timer = adRegenerateTime;
    }
    public bool UseHint(LevelMap selectedLevelMap)
    {
        if (selectedLevelMap == null)
            return false;
        totalHint = PrefInfo.GetTotalHint();
        this.selectedLevelMap = selectedLevelMap;
        // A level already marked as hinted in this mode shows its hint again without spending one.
        // The result of OnHint is ignored here.
        if (PrefInfo.IsHintUsedForThisLevel(selectedLevelMap.levelData.level, GameController.Instance.selectedLevelData.mode))
        {
            OnHint(false);
            return true;
        }
        else if (totalHint > 0)
        {
            // A stored hint is spent only when OnHint reports that the hint was shown.
            if (OnHint(true))
            {
                totalHint--;
                PrefInfo.SetTotalHint(totalHint);
                return true;
            }
            else
                return false;
        }
        else if (canWatchAd)
        {
            // The ad path returns true as soon as the ad is requested, and the cooldown restarts
            // at once. The hint itself is not shown here.
            MasterControl.Instance.CheckConnection();
            MasterControl.Instance.ShowRewardedAd(RewardType.Hint);
            timer = adRegenerateTime;
            return true;
        }
        return false;
    }
    public bool OnHint(bool ad = false)
    {
        // The level is always re-read from GameController, so it replaces the map passed to
        // UseHint.
        selectedLevelMap = GameController.Instance.levelGenerator.selectedLevelMap;
        try
        {
            // In challenge mode, each call with ad set advances a per-level hint index stored in
            // PrefInfo before the map shows its hint.
            if (ad && selectedLevelMap.levelData.mode.Equals(GameMode.challenge))
            {
                int hintIndex = PrefInfo.GetLevelSingleHint(selectedLevelMap.levelData.level, selectedLevelMap.levelData.mode);
                hintIndex = PrefInfo.SetLevelSingleHint(selectedLevelMap.levelData.level, selectedLevelMap.levelData.mode, hintIndex + 1);
            }
            //Show Hint
            if (selectedLevelMap.ShowHint())
            {
                // Other modes mark the level as hinted on the first success. Challenge levels are
                // marked only once the stored index reaches one less than the map's hint count,
                // e.g. index 2 of 3 hints.
                if (!selectedLevelMap.levelData.mode.Equals(GameMode.challenge))
                    PrefInfo.SetLevelHint(selectedLevelMap.levelData.level, GameController.Instance.selectedLevelData.mode);
                else if (selectedLevelMap.levelData.mode.Equals(GameMode.challenge) && PrefInfo.GetLevelSingleHint(selectedLevelMap.levelData.level, selectedLevelMap.levelData.mode) >= selectedLevelMap.GetHintCount() - 1)
                {
                    PrefInfo.SetLevelHint(selectedLevelMap.levelData.level, GameController.Instance.selectedLevelData.mode);
                }
                // The sound and the analytics call each sit in their own try, so a failure in
                // either still lets OnHint return true.
                try
                {
                    SoundManager.Instance.PlaySFX(SFX.hint);
                }
                catch { }
                try
                {
                    Debug.Log(selectedLevelMap.levelData.level);
                    FireBaseManager.Instance.LogUseHint(selectedLevelMap.levelData.level);
                }
                catch
                {
                    Debug.Log("ERROR FIREBASE");
                }
                return true;
            }
        }
        catch(Exception e)
        {
            Debug.Log(e.ToString());
        }
        return false;
    }
    public void OnSkip()
    {
        selectedLevelMap = GameController.Instance.levelGenerator.selectedLevelMap;
        // A failed SkipLevel is only logged, and the skip is still reported to FireBaseManager.
        try
        {
            GameController.Instance.SkipLevel();
        }
        catch(Exception e)
        {
            Debug.Log(e.ToString());
        }
        try
        {
            FireBaseManager.Instance.LogUseSkip(selectedLevelMap.levelData.level);
        }
        catch
        {
            Debug.Log("ERROR FIREBASE");
        }
    }
    public bool UseSkip(LevelMap selectedLevelMap)
    {
        if (selectedLevelMap == null)
            return false;
        totalSkip = PrefInfo.GetTotalSkip();
        this.selectedLevelMap = selectedLevelMap;
        if (totalSkip > 0)
        {
            // OnSkip reports no result, so a stored skip is spent even when skipping fails.
            OnSkip();
            totalSkip--;
            PrefInfo.SetTotalSkip(totalSkip);
            return true;
        }
        else if (canWatchAd)
        {
            MasterControl.Instance.CheckConnection();
            MasterControl.Instance.ShowRewardedAd(RewardType.Skip);
            timer = adRegenerateTime;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Adds to the in-memory total without reloading PrefInfo first, then saves it and refreshes
    /// the hint and skip display. The default adds 10.
    /// </summary>
    public void GetMoreHint(int total = 10)
    {
        totalHint += total;
        PrefInfo.SetTotalHint(totalHint);
        GameController.Instance.ui.UpdateHintAndSkipInfo();
    }
    public void GetMoreSkip(int total = 10)
    {
        totalSkip += total;
        PrefInfo.SetTotalSkip(totalSkip);
        GameController.Instance.ui.UpdateHintAndSkipInfo();
    }
}
