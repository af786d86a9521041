// Stand-in for Unity Ads (UnityEngine.Advertisements.ShowResult).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
