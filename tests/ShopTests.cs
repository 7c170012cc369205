/*
 * Holds ShopGame, the shared helpers for losing runs, reaching the game-over screen, pressing
 * buttons and inspecting the scene and log, together with ShopTests, the cases that follow whole
 * flows. Those flows cover continue and bonus ads, upgrades, offline and notification coins,
 * check-ins, the background and player-skin shops, the developer panel, settings, the Halloween
 * gift, removing ads, interstitial auto-return, quitting, sound timing and cloud motion. Each case
 * launches GameScene, drives it with Do commands, and asserts on Save, the Log, object lookups or
 * Player.status.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static PlayerController.GameStatus;

/// <summary>What the shop, reward and menu tests share: runs lost on purpose and a few looks.</summary>
public abstract class ShopGame : GameTest
{
    /// <summary>
    /// Current Unix time in seconds, the unit of the saved offline stamp. Stamp checks allow 5 s
    /// behind and 1 s ahead.
    /// </summary>
    protected static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    /// <summary>
    /// Day of the year, which is how the last check-in is stored.
    /// </summary>
    protected static int Today => DateTime.Today.DayOfYear;
    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden panel counts as not shown.
    /// </summary>
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string SpriteOf(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;
    /// <summary>
    /// Counts whole log lines that contain the text, not every occurrence of it.
    /// </summary>
    protected int Lines(string part) => Log.ToString().Split('\n').Count(l => l.Contains(part));

    /// <summary>
    /// Tag of the first ball size present in the scene, searched from small to extra large. First
    /// throws if no ball exists.
    /// </summary>
    protected string Ball => new[] { "Ball_s", "Ball_m", "Ball_l", "Ball_xl" }.First(t => Count(t) > 0);

    /// <summary>From the menu: a run starts, its first ball touches the player, the freeze ends.</summary>
    protected void LoseRun()
    {
        Do("tap 540 960", "wait 0.1");
        // The ball touching the player ends the run. The 1.3 s wait outlasts the freeze so that
        // the continue offer is up.
        Do("trigger Player " + Ball, "wait 1.3");
    }

    /// <summary>A lost run whose continue offer is skipped by a tap: the game-over screen.</summary>
    protected void ToGameOver()
    {
        LoseRun();
        // The second tap skips the continue offer and reaches the game-over screen.
        Do("tap 540 960", "wait 0.1");
    }

    /// <summary>A button pressed without playing a frame after it.</summary>
    protected static void Press(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
}

/// <summary>
/// Cases that follow whole flows from launch through menus, ads, purchases and the scene's timers.
/// </summary>
public class ShopTests : ShopGame
{
    [Fact]
    public void ContinueAdResumesPlayAfterThreeSecondsOfBlinking()
    {
        Launch();
        LoseRun();
        Assert.Contains("button continuButton: on", Screen);
        Do("click continuButton", "wait 0.1");
        // Right after the continue, the body is in the clear phase of its blink.
        Assert.Equal(Color.clear, Player.playerBody.GetComponent<SpriteRenderer>().color);
        // A ball touch during the 3 s of blinking does not end the run: at 2.9 s the status is
        // still Continue, and by 3.2 s play has resumed.
        Do("trigger Player " + Ball, "wait 2.8");
        Assert.Equal(Continue, Player.status);
        Do("wait 0.3");
        Assert.Equal(LevelComplete, Player.status);
        Assert.Equal(Color.white, Player.playerBody.GetComponent<SpriteRenderer>().color);
        Assert.DoesNotContain("GameOverPannel", Screen);
        Do("trigger Player " + Ball); // the next death shakes the camera again
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void DoubleBonusAdPaysTwiceTheCoinsPickedInTheRun()
    {
        Save.SetCoinsRate(500); // every pop drops a coin, each worth 6
        Launch();
        Do("tap 540 960", "wait 0.1");
        // Up to five shots, each a press, aim, release and hit on a ball, stopping as soon as a
        // coin has dropped.
        for (int shot = 0; shot < 5 && Count("Coin_y") == 0; shot++) Do("press 540 300", "wait 0.3", "release", "trigger fire " + Ball, "wait 0.1");
        // Picks up one coin worth 6, then dies and skips the continue offer. The bonus shows twice
        // the 6, which is 12.
        Do("trigger Player Coin_y", "trigger Player " + Ball, "wait 1.3", "tap 540 960", "wait 0.1");
        Assert.Equal("12", TextOf("bonusCoinsText"));
        Do("click bonusButtonClick", "wait 0.1");
        // The 6 picked up plus the 12 bonus make 18.
        Assert.Equal(18, Save.GetCurrentCoins());
        Assert.False(Shown("bonusPanel"));
    }

    [Fact]
    public void AnUpgradeBoughtWithCoinsRaisesValueAndPrice()
    {
        // With 10 coins and a starting price of 1, one purchase leaves 9 coins and prices level 2
        // by the formula, which is 8.
        Save.SetCurrentCoins(10);
        Launch(adsReady: false);
        Do("click fireSpeedButton");
        Assert.Equal(9, Save.GetCurrentCoins());
        Assert.Equal("2 bullets/s", TextOf("fireSpeedValue"));
        Assert.Equal(Math.Ceiling(6.191 * Math.Exp(0.0873 * 2)).ToString(), TextOf("fireSpeedPrice"));
        Assert.Contains("[sound] upgrade_audio volume 1", Log.ToString());
    }

    [Fact]
    public void OfflineEarningsAreShownAndCollected()
    {
        Save.SetTimeStamp((Now - 630).ToString());
        Save.SetOfflineEaring(25);
        Launch();
        // 630 s at offline level 25 pays 60.
        Assert.Equal("60", TextOf("offlineCoin"));
        Do("click collectButtonClick", "wait 0.1");
        Assert.Equal(60, Save.GetCurrentCoins());
        Assert.False(Shown("offlinePannel"));
        Assert.InRange(long.Parse(Save.GetTimeStamp()), Now - 5, Now + 1);
    }

    [Fact]
    public void NotificationPaysAFifthOfThePlayerPrice()
    {
        // 400 / 5 = 80.
        Save.SetPlayerPrice(400);
        Launch();
        Do("send showNotificationEaringUI", "wait 0.1");
        Assert.Equal("80", TextOf("notificationCoin"));
        Do("click notificationCollect");
        Assert.Equal(80, Save.GetCurrentCoins());
        Assert.False(Shown("notificationPannel"));
    }

    [Fact]
    public void ANewDayChecksInAndUnlocksItsGoalWithPanelAndBadge()
    {
        Save.AddCheckedNum(1);
        // One check-in already done, with the last one yesterday, makes this launch the second
        // day, which reaches background 12's goal.
        Save.SetLastCheckin(Today - 1);
        Launch();
        Assert.Equal(2, Save.GetCheckedNum());
        Assert.True(Save.IsSkinUnlocked(12));
        Assert.Equal("Check in 2 days", TextOf("achivementDescribe"));
        Assert.True(Shown("achievementParticle"));
        Do("click AchivementPannelCloseClick");
        Assert.False(Shown("achivementPannel"));
        Assert.False(Shown("achievementParticle"));
        // The menu drew its badges before the check-in; the next launch shows the "new" one.
        Launch();
        Assert.True(Shown("skinInfo"));
    }

    [Fact]
    public void BackgroundShopShowsLocksAndPutsOnAnUnlockedOne()
    {
        Save.UnlockSkin(4);
        // The shop's count follows this counter, not the unlocked flags alone: the starting 1 plus
        // 1 gives "2/15".
        Save.AddLockedSkinNum(1);
        Launch();
        Do("click showSkinButtonClick");
        Assert.Equal("2/15", TextOf("unLockedNum"));
        Assert.Equal("lockedSprite", SpriteOf("skins3"));
        Assert.Equal("skinSprite_4", SpriteOf("skins4"));
        // The wait lets the background switch finish. Background 4 has no clouds and uses white
        // coin text.
        Do("click skins4", "wait 0.5");
        Assert.Equal("skinMaterial_4", GameObject.Find("Quad").GetComponent<Renderer>().material.name);
        Assert.Equal(0, Count("Cloud"));
        Assert.Equal(Color.white, GameObject.Find("coinText").GetComponent<Text>().color);
        Assert.Equal(4, Save.GetSkin());
        Do("toggle randomToggle", "click skinCloseClick");
        Assert.True(Save.IsRandomSkin());
        Assert.False(Shown("skinPannel"));
    }

    [Fact]
    public void PlayerSkinShopUnlocksForThePriceWhichThenDoubles()
    {
        Save.SetCurrentCoins(120);
        Launch();
        Do("click showPlayerSkinButton", "click playerSkins3", "click unLockPlayerButton");
        // 120 - 70 means the skin cost 50, and the next price shown doubles to 100.
        Assert.Equal(70, Save.GetCurrentCoins());
        Assert.Equal("100", TextOf("playerPrice"));
        Assert.Equal("2/9", TextOf("unLockedPlayerSkinNum"));
        Assert.Equal("playerBodySprite_3", Player.playerBody.GetComponent<SpriteRenderer>().sprite.name);
        Do("click playerSkins0");
        Assert.Equal(0, Save.GetPlayerSkin());
        Do("toggle randomPlayerSkinToggle", "click closePlayerSkinButton");
        Assert.True(Save.IsRandomPlayerSkin());
        Assert.False(Shown("playerSkinPannel"));
    }

    [Fact]
    public void TheCodeOpensTheDeveloperPanelAndItsTools()
    {
        Launch();
        Do("click showPlayerSkinButton");
        // Twelve clicks on player-skin slots in this order open the developer panel.
        foreach (char digit in "117733550808") Do("click playerSkins" + digit);
        Assert.True(Shown("devPannel"));
        Do("click TestAddCoins");
        Assert.Equal("1.00K", TextOf("coinText"));
        Do("click TestUnLockALL");
        Assert.All(Enumerable.Range(1, 15), i => Assert.True(Save.IsSkinUnlocked(i)));
        Do("click TestDeleteAllData");
        Assert.False(Save.IsSkinUnlocked(3));
        Assert.Equal(0, Save.GetCurrentCoins());
        Do("click TestCloseDevMode");
        Assert.False(Shown("devPannel"));
    }

    [Fact]
    public void SettingsMenuTurnsSoundAndVibrationOffSavedAndShown()
    {
        Launch();
        Do("wait 0.3", "tap 100 1820"); // on the settings button, where the top menu has settled: no run starts
        Assert.Equal(Retry, Player.status);
        Do("click settingButton", "wait 0.3");
        Assert.Contains("button vibrateButton: on", Screen);
        Do("click audioButton", "click vibrateButton");
        Assert.False(Save.IsAudioOn());
        Assert.False(Save.IsVibrateOn());
        Assert.Equal("audioOff", SpriteOf("audioButton"));
        Assert.Equal("vibrateOff", SpriteOf("vibrateButton"));
        Do("click settingButton", "wait 0.3");
        Assert.Equal(1820f, GameObject.Find("vibrateButton").transform.position.y, 3); // back behind the settings button
    }

    [Fact]
    public void HalloweenGiftAdUnlocksBackground15()
    {
        Launch();
        Assert.Equal(Today >= 302 && Today <= 311, Shown("HalloweenGift"));
        Do("click showSkinButtonClick", "click skins15", "click gotButton", "wait 0.1");
        Assert.Contains("button watchButton: on", Screen);
        Do("click watchButton", "wait 0.1");
        Assert.True(Save.IsSkinUnlocked(15));
        Assert.Equal("Watch ads", TextOf("achivementDescribe"));
        Assert.False(Shown("HalloweenGift"));
    }

    [Fact]
    public void RemoveAdsWaitsForTheStoreAndAPurchaseStopsInterstitials()
    {
        Save.SetNewUser(0); // an old player: interstitials are due after each game over
        Launch();
        Do("send BuySuccess noads"); // the Android side never sends the store's answer
        Assert.False(Save.HasNoAds());
        Assert.Contains("[host] the Android side sends Player no message BuySuccess", Log.ToString());
        // Press runs the click without a frame, so the wait panel appears only during the wait
        // that follows. The store refuses the first purchase at about 1.1 s.
        Press("noadsButton");
        Do("wait 0.9");
        Assert.True(Shown("waitIAPPannel"));
        Do("wait 0.2");
        Assert.Contains("[store] purchase noads: refused", Log.ToString());
        Assert.False(Shown("waitIAPPannel"));
        // The next purchase is made to succeed, and 1.1 s covers the same store delay.
        AppStore.PayNextForTest();
        Do("click noadsButton", "wait 1.1");
        Assert.True(Save.HasNoAds());
        ToGameOver();
        Assert.Equal(0, Lines("isInterstitialReady"));
    }

    [Fact]
    public void ClosingTheInterstitialRestartsA15sAutoReturn()
    {
        Save.SetNewUser(0);
        Launch();
        ToGameOver();
        Assert.Equal(1, Lines("[android] showInterstitial()"));
        // 14.5 s after the interstitial closes the game is still on the gift screen. One more
        // second passes the 15 s mark and reloads the scene.
        Do("wait 14.5");
        Assert.Equal(GiftReward, Player.status);
        Do("wait 1");
        Assert.Equal(2, Lines("[scene] load GameScene")); // the launch, then the return
    }

    [Fact]
    public void QuitPanelAndAndroidMessages()
    {
        Launch();
        Do("click showQuitPanel", "click quitCancelClick");
        Assert.False(Shown("quitPannel"));
        // The back button followed by the Android quit confirmation holds the game and saves the
        // stamp.
        Do("send AndroidBackButton", "send AndroidQuitOkButton");
        Assert.True(Data.holded);
        Assert.InRange(long.Parse(Save.GetTimeStamp()), Now - 5, Now + 1);
        Do("click showQuitPanel");
        Assert.True(Shown("quitPannel"));
        // The quit click makes Run return false and logs the app quitting.
        Assert.False(Game.Run("click quitOkClick"));
        Assert.Contains("[app] quit", Log.ToString());
    }

    [Fact]
    public void ClipsPlayAFrameLaterAndSilentlyWhenMuted()
    {
        Save.SetCurrentCoins(20);
        Launch(adsReady: false);
        Press("fireSpeedButton");
        // Press plays no frame, so nothing is heard until the next frame.
        Assert.Equal(0, Lines("[sound]"));
        Game.Frame();
        Assert.Equal(1, Lines("[sound] upgrade_audio volume 1"));
        Do("click audioButton", "click fireSpeedButton");
        // Muted, the clip still plays, at volume 0.
        Assert.Equal(1, Lines("[sound] upgrade_audio volume 0"));
        Launch(adsReady: false); // GameScene loads again with the sound saved off
        Do("click fireSpeedButton");
        // The muted setting is read back from Save on the new load, so the volume is 0 again.
        Assert.Equal(2, Lines("[sound] upgrade_audio volume 0"));
    }

    [Fact]
    public void ThreeCloudsDriftAcrossTheTopAndStartAgain()
    {
        Launch();
        GameObject[] clouds = GameObject.FindGameObjectsWithTag("Cloud");
        Assert.Equal(3, clouds.Length);
        // All clouds start in the top third, between 10/3 and 5 on y.
        Assert.All(clouds, c => Assert.InRange(c.transform.position.y, 5 * 2 / 3f, 5));
        float[] x = clouds.Select(c => c.transform.position.x).ToArray();
        Do("wait 30");
        // After 30 s each cloud is further right than where it started.
        Assert.All(clouds, c => Assert.True(c.transform.position.x > x[Array.IndexOf(clouds, c)]));
        Do("wait 100");
        // Unity's null comparison is true for destroyed objects. After 130 s all three originals
        // are gone, and three new clouds have taken their place.
        Assert.All(clouds, c => Assert.True(c == null));
        Assert.Equal(3, Count("Cloud"));
    }
}
