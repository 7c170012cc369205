/*
 * Checks the shop's upgrade rules, the free-upgrade ad offer, offline earnings, the goals that
 * unlock backgrounds, daily check-ins, first-launch defaults, when interstitials appear, game-over
 * vibration and language choice. Each case seeds saved values through Save before Launch, drives
 * the scene with Do commands, and then reads back on-screen text, Save values or the Log. Price
 * recomputes the expected upgrade price so that assertions follow the formula rather than fixed
 * numbers. Helpers such as Shown, Lines, Now, Today, Reach and ToGameOver come from ShopGame or
 * are defined below.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopRuleTests : ShopGame
{
    /// <summary>
    /// Expected upgrade price at a level, as the string the price labels show: ceil(6.191 *
    /// e^(0.0873 * level)). For example, level 2 gives 6.191 * 1.1908 ≈ 7.37, so "8", and level 10
    /// gives 6.191 * 2.394 ≈ 14.82, so "15".
    /// </summary>
    static string Price(int level) => Math.Ceiling(6.191 * Math.Exp(0.0873 * level)).ToString();

    [Theory]
    [InlineData("fireSpeedButton", "fireSpeedValue", "10 bullets/s", "fireSpeedPrice")]
    [InlineData("firePowerButton", "firePowerValue", "100%", "firePowerPrice")]
    [InlineData("coinsRateButton", "coinsRateValue", "100%", "coinsRatePrice")]
    [InlineData("offlineEaringButton", "offlineEaringValue", "100%", "offlineEaringPrice")]
    public void EachUpgradeTakesItsPriceAndPricesTheNextLevelByTheRule(string button, string value, string raised, string price)
    {
        // Every stat starts one step below level 10 (9 bullets/s or 90%) and every price is 14.
        // Whichever button is clicked, it takes 14 of the 100 coins, leaving 86, and raises its
        // own stat to level 10.
        Save.SetFireSpeed(9); Save.SetFirePower(90); Save.SetCoinsRate(90); Save.SetOfflineEaring(90);
        Save.SetFireSpeedPrice(14); Save.SetFirePowerPrice(14); Save.SetCoinsRatePrice(14); Save.SetOfflineEaringPrice(14);
        Save.SetCurrentCoins(100);
        Launch(adsReady: false);
        Do("click " + button);
        Assert.Equal(86, Save.GetCurrentCoins());
        Assert.Equal(raised, TextOf(value));
        // The new price is the formula at level 10, which is "15", not the 14 that was paid.
        Assert.Equal(Price(10), TextOf(price));
        // Another upgrade keeps its seeded 14, so a purchase reprices only the upgrade that was
        // bought. The fire-power label stands in when fire speed is the one clicked.
        Assert.Equal("14", TextOf(button == "fireSpeedButton" ? "firePowerPrice" : "fireSpeedPrice"));
    }

    [Theory]
    [InlineData(14, "on")]
    [InlineData(13, "off")]
    public void AnUpgradeButtonIsOnWhenTheCoinsCoverItsPrice(float coins, string state)
    {
        // This is the boundary of the button state: coins equal to the price (14) turn the button
        // on, and one coin less (13) turns it off.
        Save.SetFirePowerPrice(14);
        Save.SetCurrentCoins(coins);
        Launch(adsReady: false);
        Assert.Contains("button firePowerButton: " + state, Screen);
    }

    [Fact]
    public void AFreeOfferUpgradesForAnAdWithoutCoins()
    {
        Launch();
        // The offer chance is forced to 100 after launch, and the short wait lets the upgrade
        // panel redraw with the offer.
        Data.freeUpgradePercent = 100;
        Do("wait 0.1");
        Assert.Equal("Free", TextOf("offlineEaringPrice"));
        Assert.Equal("watchVideo", GameObject.Find("offlineEaringButton").GetComponentInChildren<RawImage>().texture.name);
        Do("click offlineEaringButton", "wait 0.1");
        // The upgrade goes through a rewarded ad. From its starting 10% the stat rises one step to
        // 20%, with no coins spent. The stored price becomes the level-2 formula price, parsed as
        // a float because Save keeps prices that way.
        Assert.Contains("[android] showReward(ad_reward_upgrade_show", Log.ToString());
        Assert.Equal("20%", TextOf("offlineEaringValue"));
        Assert.Equal(0, Save.GetCurrentCoins());
        Assert.Equal(float.Parse(Price(2)), Save.GetOfflineEaringPrice());
    }

    [Fact]
    public void AFailedFreeOfferAdRefreshesThePanelWithCoinPrices()
    {
        // Rewarded ads are set to fail. The chance is 100 for the first redraw so the offer
        // appears, then 0 before the click so that the refresh after the failure is expected to
        // show coin prices.
        Launch(adsRewarded: false);
        Data.freeUpgradePercent = 100;
        Do("wait 0.1");
        Data.freeUpgradePercent = 0;
        Do("click coinsRateButton", "wait 0.1");
        // The stat stays at its starting 10%, the coin price "1" returns, and the button is off
        // because the player has no coins.
        Assert.Equal("10%", TextOf("coinsRateValue"));
        Assert.Equal("1", TextOf("coinsRatePrice"));
        Assert.Contains("button coinsRateButton: off", Screen);
        Assert.False(Data.isFreeUpgrade);
    }

    [Theory]
    [InlineData(25, 630, 60, 60)]      // (10 min * 2.926 + 1.1247 = 30) * (int)2.5
    [InlineData(10, 630, 40, 40)]      // 30 * 1 is under 50: +10
    [InlineData(25, 86400, 135, 149)]  // over 50 * ceil(2.5): redrawn in [135, 150)
    public void OfflineCoinsGrowWithTimeAndLevelUnderTheCap(float earning, int away, int least, int most)
    {
        // The saved stamp is put `away` seconds in the past, and the offline level is seeded
        // before launch. An assertion on a range covers the case whose result is redrawn at
        // random.
        Save.SetTimeStamp((Now - away).ToString());
        Save.SetOfflineEaring(earning);
        Launch();
        Assert.InRange(int.Parse(TextOf("offlineCoin")), least, most);
    }

    [Fact]
    public void OfflineCoinsAreDoubledByAnAd()
    {
        // This uses the same 630 s at 25% as the first offline case, which pays 60. The ad doubles
        // it to 120, closes the panel and renews the stamp to the current time.
        Save.SetTimeStamp((Now - 630).ToString());
        Save.SetOfflineEaring(25);
        Launch();
        Do("click offlineDoubleButton", "wait 0.1");
        Assert.Equal(120, Save.GetCurrentCoins());
        Assert.False(Shown("offlinePannel"));
        Assert.InRange(long.Parse(Save.GetTimeStamp()), Now - 5, Now + 1);
    }

    [Fact]
    public void UnderFiveMinutesAwayRenewsTheStampWithoutAPanel()
    {
        // 290 s is just under five minutes, which is too short for offline earnings, yet the stamp
        // is still moved to now.
        Save.SetTimeStamp((Now - 290).ToString());
        Launch();
        Assert.False(Shown("offlinePannel"));
        Assert.InRange(long.Parse(Save.GetTimeStamp()), Now - 5, Now + 1);
    }

    [Fact]
    public void WithNoStampNoPanelUntilGoingToTheBackgroundStoresOne()
    {
        Launch();
        Assert.False(Shown("offlinePannel"));
        // With no stamp saved, Save reports the text "null" and no offline panel can be computed.
        Assert.Equal("null", Save.GetTimeStamp());
        Do("pause");
        Assert.InRange(long.Parse(Save.GetTimeStamp()), Now - 5, Now + 1);
        // After the pause has stored a real stamp, it is overwritten with "7". The resume then has
        // to leave it as it is, which shows that only going to the background writes the stamp.
        Save.SetTimeStamp("7");
        Do("resume");
        Assert.Equal("7", Save.GetTimeStamp());
    }

    [Theory]
    [InlineData("games", 5, 1, "Play 5 games")]
    [InlineData("games", 25, 2, "Play 25 games")]
    [InlineData("games", 100, 11, "Play 100 games")]
    [InlineData("best", 1000, 3, "Get 1000 scores")]
    [InlineData("best", 25000, 9, "Get 25000 scores")]
    [InlineData("best", 50000, 10, "Get 50000 scores")]
    [InlineData("speed", 50, 4, "Upgrade fire speed to 50")]
    [InlineData("power", 300, 5, "Upgrade fire power to 300%")]
    [InlineData("blasts", 1000, 6, "Blast 1000 balls")]
    [InlineData("blasts", 10000, 8, "Blast 10000 balls")]
    [InlineData("coins", 500, 7, "Upgrade coin rate to 500%")]
    [InlineData("checkins", 2, 12, "Check in 2 days")]
    [InlineData("checkins", 3, 13, "Check in 3 days")]
    [InlineData("checkins", 7, 14, "Check in 7 days")]
    [InlineData("halloween", 1, 15, "Watch ads")]
    public void EachGoalMetUnlocksItsBackgroundWithPanelAndBadge(string goal, float value, int skin, string title)
    {
        // Reach seeds the goal value before Launch, so the unlock happens during startup. It shows
        // the achievement panel with the goal's title and switches the menu image to the new
        // background.
        Reach(goal, value);
        Launch();
        Assert.True(Save.IsSkinUnlocked(skin));
        Assert.Equal(title, TextOf("achivementDescribe"));
        Assert.Equal("skinSprite_" + skin, Player.skinImage.sprite.name);
        if (skin < 15) Assert.True(Shown("skinInfo")); // the badge looks at backgrounds 0-14
        Do("click AchivementPannelCloseClick");
        // Closing the achievement panel also removes its particle effect.
        Assert.False(Shown("achievementParticle"));
    }

    [Fact]
    public void JustUnderEveryGoalNothingUnlocks()
    {
        // Each goal is set one step below its threshold. Power and coin rate move in steps of 10,
        // so their step-below values are 290 and 490, not 299 and 499.
        foreach (var (goal, value) in new[] { ("games", 4f), ("best", 999f), ("speed", 49f), ("power", 290f),
            ("blasts", 999f), ("coins", 490f), ("checkins", 1f) }) Reach(goal, value);
        Launch();
        // Backgrounds 1 to 15 stay locked. Background 0 is not checked because a first launch
        // already owns it.
        for (int skin = 1; skin < 16; skin++) Assert.False(Save.IsSkinUnlocked(skin));
        Assert.False(Shown("achivementPannel"));
    }

    static void Reach(string goal, float value)
    {
        // Marking today as already checked in stops Launch from counting a new day. Otherwise the
        // check-in count would gain 1 on top of the seeded value.
        Save.SetLastCheckin(Today);
        switch (goal)
        {
            // The counters games, blasts and check-ins are added to, and the rest are set. Games
            // and check-ins are cast to int because their Save calls take whole numbers.
            case "games": Save.AddGamesNum((int)value); break;
            case "best": Save.SetBestScore(value); break;
            case "speed": Save.SetFireSpeed(value); break;
            case "power": Save.SetFirePower(value); break;
            case "blasts": Save.AddBlastBallNum(value); break;
            case "coins": Save.SetCoinsRate(value); break;
            case "checkins": Save.AddCheckedNum((int)value); break;
            case "halloween": Save.SetHalloween(); break;
        }
    }

    [Theory]
    [InlineData(0, "Install the game", "1/1")]
    [InlineData(1, "Play 5 games", "3/5")]
    [InlineData(2, "Play 25 games", "3/25")]
    [InlineData(3, "Get 1000 scores", "700/1000")]
    [InlineData(4, "Upgrade fire speed to 50", "1/50")]
    [InlineData(5, "Upgrade fire power to 300%", "10/300")]
    [InlineData(6, "Blast 1000 balls", "400/1000")]
    [InlineData(7, "Upgrade coin rate to 500%", "10/500")]
    [InlineData(8, "Blast 10000 balls", "400/10000")]
    [InlineData(9, "Get 25000 scores", "700/25000")]
    [InlineData(10, "Get 50000 scores", "700/50000")]
    [InlineData(11, "Play 100 games", "3/100")]
    [InlineData(12, "Check in 2 days", "1/2")]
    [InlineData(13, "Check in 3 days", "1/3")]
    [InlineData(14, "Check in 7 days", "1/7")]
    [InlineData(15, "Watch Ads", "0/1")]
    public void ALockedOrCurrentBackgroundShowsItsGoalAndProgress(int skin, string title, string progress)
    {
        // The shared progress is 3 games, a best of 700, 400 blasts and 1 check-in. Fire speed,
        // fire power and coin rate stay at their starting 1, 10 and 10. Background 0 always reads
        // "1/1" and background 15 reads "0/1".
        Reach("games", 3); Reach("best", 700); Reach("blasts", 400); Reach("checkins", 1);
        Launch();
        Do("click showSkinButtonClick", "click skins" + skin);
        Assert.Equal(title, TextOf("progressTitle"));
        Assert.Equal(progress, TextOf("progressText"));
        // Only background 15 has a button to claim it by ad.
        Assert.Equal(skin == 15, Shown("gotButton"));
    }

    [Fact]
    public void ProgressAboveTheGoalIsShownAsTheGoal()
    {
        // Background 1 is made current, so its goal panel opens even though its goal was reached
        // during this launch.
        Save.SetSkin(1);
        Reach("games", 7);
        Launch();
        Do("click showSkinButtonClick", "click skins1");
        // 7 games against a goal of 5 are shown clipped to "5/5", and the slider is clipped the
        // same way.
        Assert.Equal("5/5", TextOf("progressText"));
        Assert.Contains("slider progressSlider: 5/5", Screen);
    }

    [Fact]
    public void BackgroundOneFallsSakuraAndOthersStopIt()
    {
        Save.UnlockSkin(1);
        Launch();
        Do("click showSkinButtonClick", "click skins1");
        Assert.True(Shown("sakuraParticle"));
        Do("click skins0");
        Assert.False(Shown("sakuraParticle"));
    }

    [Theory]
    [InlineData(3, 3)] [InlineData(4, 0)] [InlineData(5, 0)] [InlineData(6, 0)] [InlineData(7, 0)]
    [InlineData(8, 0)] [InlineData(9, 0)] [InlineData(12, 0)] [InlineData(13, 3)]
    public void BackgroundsFourToNineAndTwelveHaveNoClouds(int skin, int clouds)
    {
        // The cloud count depends only on the saved background at launch. Backgrounds 3 and 13
        // keep the usual three.
        Save.SetSkin(skin);
        Launch();
        Assert.Equal(clouds, Count("Cloud"));
    }

    [Theory]
    [InlineData(-1)] // yesterday
    [InlineData(1)] // a later day number: a check-in late in last December
    public void ANewDayChecksInOnce(int lastDay)
    {
        // Check-in days are compared as day-of-year numbers, so any difference counts as a new
        // day. A later number stands for a check-in in the previous year.
        Save.SetLastCheckin(Today + lastDay);
        Launch();
        Assert.Equal(1, Save.GetCheckedNum());
        Assert.Equal(Today, Save.GetLastCheckin());
        // A second launch on the same day must leave the count at 1.
        Launch();
        Assert.Equal(1, Save.GetCheckedNum());
    }

    [Fact]
    public void ATakenHalloweenGiftIsNotShownAgain()
    {
        Save.SetHalloween();
        Launch();
        Assert.False(Shown("HalloweenGift"));
    }

    [Fact]
    public void AFirstLaunchWritesTheStartingValues()
    {
        Launch();
        foreach (string key in new[] { "fireSpeed", "firePower", "coinsRate", "offlineEaring", "FireSpeedPrice",
            "FirePowerPrice", "CoinsRatePrice", "OfflineEaringPrice", "Skin", "skin0", "PlayerSkin", "playerskin0" })
            Assert.True(PlayerPrefs.HasKey(key), key);
        // The starting coin rate is 10%, and the starting price of an offline upgrade is 1.
        Assert.Equal("10%", TextOf("coinsRateValue"));
        Assert.Equal("1", TextOf("offlineEaringPrice"));
        // A first launch owns 1 of 15 backgrounds and 1 of 9 player skins.
        Assert.Contains("slider SkinProgressSlider: 1/15", Screen);
        Assert.Contains("slider PlayerSkinProgressSlider: 1/9", Screen);
    }

    [Fact]
    public void AnyNoAdsValueStopsInterstitials()
    {
        // Saving the player as not new makes an interstitial due after the first game over. Any
        // saved no-ads value, even "no", still suppresses it.
        Save.SetNoAds("no");
        Save.SetNewUser(0);
        Launch();
        ToGameOver();
        // Each check of interstitial readiness writes one log line, so 0 means no interstitial was
        // even asked for.
        Assert.Equal(0, Lines("isInterstitialReady"));
    }

    [Fact]
    public void TheFirstThreeGameOversHaveNoInterstitial()
    {
        Launch();
        for (int run = 1; run <= 4; run++)
        {
            ToGameOver();
            // Runs 1 to 3 ask for no interstitial, and the fourth asks once. The count is
            // cumulative over the whole log.
            Assert.Equal(run == 4 ? 1 : 0, Lines("isInterstitialReady"));
            // The tap leaves the game-over screen before the next LoseRun, which starts a run from
            // a tap.
            Do("tap 540 960", "wait 0.1");
        }
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 0)]
    public void AGameOverVibratesTwiceWhenVibrationIsOn(bool on, int pulses)
    {
        Save.SetVibrate(on);
        Launch();
        LoseRun();
        Assert.Equal(pulses, Lines("[device] vibrate"));
    }

    [Theory]
    [InlineData(SystemLanguage.English, "English", "bullets/s")]
    [InlineData(SystemLanguage.Chinese, "Chinese", "发/秒")]
    [InlineData(SystemLanguage.ChineseSimplified, "Chinese", "发/秒")]
    [InlineData(SystemLanguage.ChineseTraditional, "Chinese", "发/秒")]
    [InlineData(SystemLanguage.French, "French", "balles/s")]
    [InlineData(SystemLanguage.Portuguese, "Portuguese", "balas/s")]
    [InlineData(SystemLanguage.Indonesian, "Indonesian", "peluru/dtk")]
    [InlineData(SystemLanguage.Korean, "Korean", "발/초")]
    [InlineData(SystemLanguage.Arabic, "Arabic", "رصاصة/ث")]
    [InlineData(SystemLanguage.Thai, "Thai", "นัด/วิ")]
    [InlineData(SystemLanguage.German, "German", "Schuss/s")]
    [InlineData(SystemLanguage.Japanese, "Japanese", "発/秒")]
    [InlineData(SystemLanguage.Spanish, "Spanish", "balas/s")]
    [InlineData(SystemLanguage.Russian, "Russian", "пуль/с")]
    [InlineData(SystemLanguage.Dutch, "English", "bullets/s")]
    public void TheDeviceLanguagePicksTheTexts(SystemLanguage device, string language, string unit)
    {
        // Chinese of every script maps to "Chinese", and a language without texts, such as Dutch,
        // falls back to English. The unit is checked against the starting fire speed of 1.
        Launch(language: device);
        Assert.Equal(language, Data.language);
        Assert.Equal("1 " + unit, TextOf("fireSpeedValue"));
    }
}
