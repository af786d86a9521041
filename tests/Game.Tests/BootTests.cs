using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartReachesTheMenuOnLevelOne()
    {
        Play.Boot();
        Assert.NotNull(Controller.Instance);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameLoader.Instance ? GameLoader.Instance : null);
        Play.NoErrors();
    }
}
