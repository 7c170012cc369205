/*
 * Launches with 1500 saved coins and a finished tutorial, then checks from the rendered screen
 * text that the game waits on its menu in Retry status, showing the buttons, the coin counter as
 * 1.50K and the first upgrade values.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchShowsTheMenuWithCoinsUpgradesAndPrices()
    {
        Save.SetCurrentCoins(1500);
        Launch();
        Assert.Equal(PlayerController.GameStatus.Retry, Player.status);
        Do("wait 0.2"); // the top menu settles at the top of the screen
        string screen = Screen;
        Assert.Contains("button settingButton: on", screen);
        Assert.Contains("button noadsButton: on", screen);
        Assert.Contains("text coinText: 1.50K", screen);
        Assert.Contains("text fireSpeedValue: 1 bullets/s", screen);
        Assert.Contains("text firePowerPrice: 1", screen);
        Assert.Contains("button fireSpeedButton: on", screen);
        Assert.DoesNotContain("panel TutorialPannel", screen);
    }
}
