/*
 * Serializes the player's progress into UserSaveData with Unity's JsonUtility and stores it in
 * Firebase Realtime Database under a child named by the user's id. Restoring reads that child
 * back, applies it through PrefInfo and, once the success message is dismissed, reloads scene 0.
 * Init must run before pushing or retrieving, since both use the root reference it sets.
 * LevelSaveData holds one unlocked level's stars, hint flags and hint count, grouped into one
 * array per game mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;

[Serializable]
public class UserSaveData
{
    public string id;
    public string userName;

    public LevelSaveData[] levelDatas_Normal;
    public LevelSaveData[] levelDatas_Hardest;
    public LevelSaveData[] levelDatas_Daily;
    public LevelSaveData[] levelDatas_Halloween;

    public bool shareGame, inviteGame, likeFanpage;
    public bool isUsingAds = true;

    public int totalHint, totalSkip;

    public int hardestModePhase;

    /// <summary>
    /// Kept as a string because JsonUtility doesn't serialize DateTime.
    /// </summary>
    public string nextLevelTime;

    public bool didReceiveXMasPresent;

    public UserSaveData()
    {

    }
}

[Serializable]
public class LevelSaveData
{

    public int level, mode, totalStar;

    public bool hint, didReceiveFreeHint;

    public int multipleHint = -1;

    public LevelSaveData(int level, int mode, int totalStar, bool hint, bool didReceiveFreeHint, int multipleHint)
    {
        this.level = level;
        this.mode = mode;
        this.totalStar = totalStar;

        this.hint = hint;
        this.didReceiveFreeHint = didReceiveFreeHint;
        this.multipleHint = multipleHint;
    }

}

/// <summary>
/// Builds and applies cloud saves, kept in the database under the user's id.
/// </summary>
public class FirebaseDatabaseController : MonoBehaviour
{
    public static FirebaseDatabaseController Instance;

    bool isPushing = false;
    DatabaseReference reference;

    void Start()
    {
        Instance = this;
    }

    public void Init()
    {
        reference = FirebaseDatabase.DefaultInstance.RootReference;
    }

    public void RetrieveData(string id, string userName)
    {
        // The continuation runs on Unity's main thread, so it can update the panels; a missing
        // child shows the failure message.
        reference.Child(id).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.Result.Exists)
            {
                ApplySave(JsonUtility.FromJson<UserSaveData>(task.Result.GetRawJsonValue()));
                return;
            }
            Controller.Instance.cloudSavingPanel.Close();
            Controller.Instance.messagePanel.SetUp("Something's wrong", "Unable to retrieve data", "try again later");
            Controller.Instance.messagePanel.Active();
        });
    }

    void ApplySave(UserSaveData data)
    {
        Debug.Log("APPLY: " + data.id);

        // When SetDataFromSave returns false, no message is shown and the cloud saving panel stays
        // open.
        if (PrefInfo.SetDataFromSave(data))
        {

            try
            {
                Controller.Instance.cloudSavingPanel.Close();
                Controller.Instance.messagePanel.SetUp("RESTORE SUCCESSFUL", "press ok to reload the game", "thank you");
                Controller.Instance.messagePanel.Active();

                StartCoroutine(WaitForMessage());
            }
            catch (Exception)
            {
                Controller.Instance.cloudSavingPanel.Close();
                Controller.Instance.messagePanel.SetUp("Something's wrong", "Unable to retrieve data", "try again later");
                Controller.Instance.messagePanel.Active();
            }
        }

    }

    IEnumerator WaitForMessage()
    {
        var messagePanel = Controller.Instance.messagePanel.gameObject;
        // After a half-second delay it polls each frame until the message panel's object is
        // inactive, then reloads scene 0 so the game starts again with the restored prefs.
        yield return new WaitForSeconds(0.5f);

        while (messagePanel.activeSelf)
        {
            yield return null;
        }
        Application.LoadLevel(0);

    }

    public void PushCurrentSave(string id, string userName)
    {
        Debug.Log("SAVING");
        UserSaveData data = new UserSaveData();

        data.id = id;
        data.userName = userName;

        data.isUsingAds = PrefInfo.IsUsingAd();

        data.totalHint = PrefInfo.GetTotalHint();
        data.totalSkip = PrefInfo.GetTotalSkip();


        data.hardestModePhase = PrefInfo.GetHardestModePhase();

        // Stored in the round-trip form, which reads back the same under any device culture.
        data.nextLevelTime = PrefInfo.GetNextLevelTime(DateTime.Now).ToString("o");

        data.likeFanpage = PlayerPrefs.GetInt("LikeFanPage", 0) == 0 ? false : true;
        data.shareGame = PlayerPrefs.GetInt("ShareGame", 0) == 0 ? false : true;
        data.inviteGame = PlayerPrefs.GetInt("InviteGame", 0) == 0 ? false : true;
        data.didReceiveXMasPresent = PlayerPrefs.GetInt("DidReceiveChristMasPresent", 0) == 0 ? false : true;


        List<LevelSaveData[]> levelDatas = new List<LevelSaveData[]>();

        // Slot i-1 of each mode's array holds level i, so with 3 unlocked levels it holds levels
        // 1, 2 and 3 at slots 0, 1 and 2.
        for (int j = 0; j < Controller.TOTAL_MODE; j++)
        {
            int totalUnlockedLevel = PrefInfo.GetTotalUnlockedLevel((GameMode)j);
            levelDatas.Add(new LevelSaveData[totalUnlockedLevel]);

            for (int i = 1; i <= totalUnlockedLevel; i++)
            {
                levelDatas[j][i - 1] = new LevelSaveData(i, j, PrefInfo.GetTotalStarForLevel(i, (GameMode)j), PrefInfo.IsHintUsedForThisLevel(i, (GameMode)j), PrefInfo.GetReceivedFreeHint(i, (GameMode)j), PrefInfo.GetLevelSingleHint(i, (GameMode)j));
            }
        }

        // List slots 0 to 3 fill the four arrays in order, so TOTAL_MODE must be at least 4 or
        // indexing throws; any slot beyond 3 is built but not stored.
        data.levelDatas_Normal = levelDatas[0];
        data.levelDatas_Hardest = levelDatas[1];
        data.levelDatas_Daily = levelDatas[2];
        data.levelDatas_Halloween = levelDatas[3];

        PushData(data);
    }

    public void PushData(UserSaveData data)
    {
        // Replaces the whole child at data.id with the JSON; the returned task isn't awaited, so
        // this returns before the write finishes.
        reference.Child(data.id).SetRawJsonValueAsync(JsonUtility.ToJson(data));
    }



}
