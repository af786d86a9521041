/*
 * Signs the local user in through Unity's Social API and reports the player's normal-mode star
 * total to one leaderboard. Init signs in only after MasterControl's connection check succeeds.
 * SubmitScoreClassic signs in first when needed, then reports the score and opens the leaderboard
 * UI. getScreenshot copies part of the screen into a texture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
public class LeaderBoardManager : MonoBehaviour
{
    public static LeaderBoardManager Instance; 
    [SerializeField]
    string LEADERBOARD_SCORE_CLASSIC;
    Texture2D savedImage;
    // Use this for initialization
    void Start()
    {
        Instance = this;


    }
    public void SetUp(bool isSaveGameActivated)
    {
    }
    
    public void Init()
    {
        StartCoroutine(MasterControl.Instance.checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                Connect();
            }
        }));
    }
    private void Connect()
    {
        Social.localUser.Authenticate((bool success) => Debug.Log("Leaderboard sign-in: " + success));
    }
    private void ShowSelectUI()
    {
    }
    public void Save()
    {
        string _data = "yolohohohohoho 123214";
        System.Text.ASCIIEncoding.ASCII.GetBytes(_data);
    }
    public void Load()
    {
    }
    public Texture2D getScreenshot()
    {
        // Create a 2D texture as wide as the screen, in the 1024x700 proportion
        int height = Screen.width * 700 / 1024;
        // Integer division truncates, so a 1080-wide screen gives 1080 * 700 / 1024 = 738 rows.
        // ReadPixels copies from the active render target, starting at its bottom-left corner.
        Texture2D screenshotTexture = new Texture2D(Screen.width, height);
        screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, height), 0, 0);
        screenshotTexture.Apply();
        return screenshotTexture;
    }

    /// <summary>
    /// 리더보드 서브밋
    /// </summary>
    public void ShowLeaderBoardsUI()
    {
        SubmitScoreClassic();
    }
    public void SubmitScoreClassic()
    {
        if (!Social.localUser.authenticated)
        {
            // If sign-in fails, nothing is reported. On success the method calls itself again and
            // goes on to report.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    SubmitScoreClassic();
                }
            });
            return;
        }
        // The leaderboard UI opens whether or not the report succeeded.
        Social.ReportScore(PrefInfo.GetTotalStar(GameMode.normal), LEADERBOARD_SCORE_CLASSIC, (bool success) => Social.ShowLeaderboardUI());
    }
}
