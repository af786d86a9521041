/// <summary>
/// Receives the finished level map, with totalStar defaulting to 0 when omitted.
/// </summary>
public interface IOnLevelFinished
{
    void OnFinished(LevelMap levelMap, int totalStar = 0);
}
