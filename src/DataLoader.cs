/*
 * Builds one Data component per game mode on this object, each filled with LevelData numbered from
 * 1; Awake publishes the loader as Instance.
 */
using UnityEngine;

public class DataLoader : MonoBehaviour
{
    public static DataLoader Instance;

    private void Awake()
    {
        Instance = this;
    }

    public Data[] Load()
    {
        Data[] gameModeData = new Data[Controller.TOTAL_MODE];
        for (int e = 0; e < Controller.TOTAL_MODE; e++)
        {
            Data data = gameObject.AddComponent<Data>();
            GameMode gameMode = (GameMode)e;
            // The level count is the smaller of levels-per-chapter times chapters and the mode's
            // total level count.
            for (int i = 0; i < Controller.GetTotalLevelPerChapter(gameMode) * Controller.GetTotalChapter(gameMode)
                && i < Controller.GetTotalLevel(gameMode); i++)
            {
                data.Add(new LevelData(i + 1, gameMode));
            }
            gameModeData[e] = data;
        }

        return gameModeData;
    }
}
