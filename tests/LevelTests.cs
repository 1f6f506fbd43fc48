using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void Level1_TruckReachingItsStopCompletesTheLevel()
    {
        Start("tap Play; tap Level1; " + OK + "; enter Truck TruckStopTrigger; wait 4");

        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.True(Printed("[analytics] level_complete1 level_num=1"));
        Assert.True(Object.FindObjectOfType<gameManager>().levelFailed);
        Assert.Null(Find("TruckStop"));
    }
}
