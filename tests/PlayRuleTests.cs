using System;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerController.GameStatus;

/// <summary>
/// The rules the play jobs rest on: the hit, the balls' numbers, looks and cap, shots, coins, the coin
/// counter, the records, and what a tap does in each status. Seed 1: the first three balls are
/// medium; after the first split at fire power 2500, seed 3 brings a large ball and seed 11 an
/// extra large one.
/// </summary>
public class PlayRuleTests : GameTest
{
    static readonly string[] StartAndHold = { "tap 540 960", "press 540 300", "wait 1", "release" };
    static readonly string[] Sizes = { "Ball_s", "Ball_m", "Ball_l", "Ball_xl" };

    [Theory]
    [InlineData(10, 3, "2", "2", 0, "1")] // band 4 of GetMaxBallNumber 4, but 2 or less always has the first look
    [InlineData(3000, 360, "300", "300", 2, "60")] // GetMaxBallNumber 1006: 300 is in (2, 3] tenths
    [InlineData(3010, 761, "700", "700", 5, "61")] // ceil(60.2) = 61; GetMaxBallNumber 1010: (6, 8] tenths
    [InlineData(3000, 1160, "1100", "1.1K", 6, "60")] // over 8 tenths, and over 1000 shown in K
    public void AHitTakesAndScoresCeilFirePowerOver50AndBandsTheLookByTenthsOfGetPay(int firePower, int number, string left, string shown, int look, string score)
    {
        Save.SetFirePower(firePower);
        Launch();
        Do(StartAndHold);
        GameObject ball = Number("Ball_m", number);
        Do("trigger fire Ball_m");
        Assert.Equal(left, ball.GetComponent<Text>().text);
        Assert.Equal(shown, ball.GetComponentInChildren<TextMeshPro>().text);
        Assert.Equal("sprites_" + look, ball.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("text PlayingScore: " + score, Screen);
    }

    [Theory]
    [InlineData(3, "Ball_l", "Ball_m")]
    [InlineData(11, "Ball_xl", "Ball_l")]
    public void ABigBallAtZeroSplitsIntoTwoOfTheNextSizeWithHalfItsNumberAndNoLevelProgress(int seed, string tag, string next)
    {
        Save.SetFirePower(2500); // 50 a hit
        Launch(seed: seed);
        Do(StartAndHold);
        Do("trigger fire Ball_m", "wait 3");
        Number(tag, 41);
        Do("trigger fire " + tag);
        Assert.Equal(0, Count(tag));
        Assert.Equal(new[] { "20", "20" }, GameObject.FindGameObjectsWithTag(next).Select(b => b.GetComponentInChildren<TextMeshPro>().text));
        Assert.Equal(2f, Save.GetBlastBallNum());
        Assert.Equal(0, Data.levelProgress);
    }

    [Fact]
    public void AtScore0EveryBallIsA1AndNoneIsLargeOrExtraLarge()
    {
        for (int seed = 1; seed <= 5; seed++)
        {
            Launch(seed: seed);
            Do("tap 540 960", "wait 7");
            Assert.Equal(0, Count("Ball_l") + Count("Ball_xl"));
            Assert.All(Sizes.SelectMany(GameObject.FindGameObjectsWithTag), b => Assert.Equal("1", b.GetComponent<Text>().text));
        }
    }

    [Theory]
    [InlineData(2500)] // the pop scores 50: 626 to 839
    [InlineData(5000)] // the pop scores 100: 1253 to 1677, shown in K with one decimal ("1.6K" for 1552)
    public void FromScore50ANewBallsNumberLiesBetweenGetBallCapacityAndGetPayAndItsLookIsBanded(int firePower)
    {
        Save.SetFirePower(firePower);
        Launch(seed: 5); // the first ball is small and pops
        Do(StartAndHold);
        Do("trigger fire Ball_s", "wait 3");
        GameObject ball = Sizes.SelectMany(GameObject.FindGameObjectsWithTag).Single();
        int number = int.Parse(ball.GetComponent<Text>().text);
        Assert.InRange(number, Player.GetMinBallNumber(), Player.GetMaxBallNumber());
        Assert.Equal(number < 1000 ? number.ToString() : (number / 1000f).ToString("f1") + "K", ball.GetComponentInChildren<TextMeshPro>().text);
        // GetMinBallNumber is three quarters of GetMaxBallNumber, so the look is band 5 or 6.
        Assert.Equal("sprites_" + (number > Player.GetMaxBallNumber() * 0.8f ? 6 : 5), ball.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Theory]
    [InlineData(10, 3)] // score 2: medium, medium and small weigh 5, the cap under score 50
    [InlineData(2500, 4)] // score 100: 5 is under the cap of 6, so one more comes
    public void BallsComeWhileTheirWeightedCountIsUnder5BeforeScore50And6After(int firePower, int balls)
    {
        Save.SetFirePower(firePower);
        Launch(); // three medium balls weigh 6
        Do("tap 540 960", "press 540 300", "wait 7", "release", "trigger fire Ball_m", "trigger fire Ball_s", "wait 6");
        Assert.Equal(balls, Sizes.Sum(Count));
    }

    [Fact]
    public void AnExtraLargeBallAloneFillsTheField()
    {
        Save.SetFirePower(2500);
        Launch(seed: 11);
        Do(StartAndHold);
        Do("trigger fire Ball_m", "wait 3", "trigger Edge Ball_s", "trigger Edge Ball_s", "wait 6");
        Assert.Equal(1, Sizes.Sum(Count)); // it weighs 8, over the cap of 6
        Do("trigger Edge Ball_xl", "wait 3");
        Assert.Equal(1, Sizes.Sum(Count));
    }

    [Theory]
    [InlineData(10, 1)]
    [InlineData(100, 2)]
    [InlineData(200, 3)]
    [InlineData(300, 4)]
    [InlineData(400, 5)]
    public void AShotHasALaneForEach100FirePowerUpTo5(int firePower, int lanes)
    {
        Save.SetFirePower(firePower);
        Launch();
        Do("tap 540 960", "press 540 300", "wait 0.2");
        GameObject[] shots = GameObject.FindGameObjectsWithTag("fire");
        Assert.Equal(lanes, shots.Length);
        Assert.Equal(lanes, shots.Select(f => Math.Round(f.transform.position.x, 2)).Distinct().Count());
    }

    [Theory]
    [InlineData(1, 6)] // (20 - 1.5) / 120 s a shot: every 10 frames of 1/60 s
    [InlineData(20, 15)] // floored at 7 / 120 s: every 4 frames
    public void HoldingFiresAtTheFireSpeedRate(int fireSpeed, int shots)
    {
        Save.SetFireSpeed(fireSpeed);
        Launch();
        Do(StartAndHold);
        Assert.Equal(shots, Count("fire"));
    }

    [Theory]
    [InlineData(0, 0)] // seed 6: the roll is over the 60% chance
    [InlineData(400, 1)] // 60 + 40: every pop drops
    public void APopDropsCoinsAt60PercentPlusATenthOfTheCoinRate(int coinsRate, int coins)
    {
        Save.SetCoinsRate(coinsRate);
        Launch(seed: 6);
        Do(StartAndHold);
        Do("trigger fire Ball_m", "trigger fire Ball_s");
        Assert.Equal(coins, Count("Coin_y"));
    }

    [Theory]
    [InlineData(0, 1)] // the cap floor(0.0667 t + 1) is 1: one coin
    [InlineData(46, 3)] // from 45 s the cap is 4: 1, 2, 3 or 4 by 40, 30, 25 and 5 percent
    public void TheCoinsOfADropGrowWithPlayTime(int seconds, int coins)
    {
        Save.SetCoinsRate(400);
        Launch();
        Do(StartAndHold);
        Do("trigger fire Ball_m", "wait " + seconds, "trigger fire Ball_s");
        Assert.Equal(coins, Count("Coin_y"));
    }

    [Fact]
    public void AnUnpickedCoinBlinksAfter8SecondsAndGoes()
    {
        Save.SetCoinsRate(400);
        Launch();
        Do(StartAndHold);
        Do("trigger fire Ball_m", "trigger fire Ball_s", "wait 7.9");
        SpriteRenderer coin = Session.Find("Coin_y").GetComponent<SpriteRenderer>();
        Assert.True(coin.enabled);
        Do("wait 0.15");
        Assert.False(coin.enabled);
        Do("wait 0.1");
        Assert.True(coin.enabled);
        Do("wait 0.25");
        Assert.Equal(0, Count("Coin_y"));
    }

    [Theory]
    [InlineData(999f, "999")]
    [InlineData(999.996f, "1.00K")] // 1000.00 in two decimals: the next form
    [InlineData(1234567f, "1.23M")]
    [InlineData(2.5e9f, "2.50KM")]
    [InlineData(3e12f, "3.00MM")]
    [InlineData(1e15f, "INF")]
    public void TheCoinCounterAndPricesReadInKMKMMMOrINF(float amount, string shown)
    {
        Save.SetCurrentCoins(amount);
        Save.SetFireSpeedPrice(amount);
        Launch(adsReady: false); // no free upgrade offer: the price shows
        Assert.Equal(shown, TextOf("coinText"));
        Assert.Equal(shown, TextOf("fireSpeedPrice"));
    }

    [Theory]
    [InlineData(0f, 0f, null, null, "New Record !")]
    [InlineData(5f, 0f, 0, "9", "Best Score: 5")] // the session's first run only sets its record
    [InlineData(5f, 1f, 0, "9", "Session Record !")]
    [InlineData(5f, 0f, null, null, "Daily Record !")] // the first daily record
    [InlineData(5f, 0f, -1, "9", "Daily Record !")] // the record is another day's
    [InlineData(5f, 0f, 0, "1", "Daily Record !")] // today's record beaten
    public void TheGameOverScreenShowsTheBestSessionOrDailyRecord(float best, float session, int? day, string daily, string shown)
    {
        Save.SetFirePower(100); // the run scores 2
        Save.SetBestScore(best);
        if (day != null)
        {
            Save.SetDailyRecord(daily);
            Save.SetDailyRecordDay(DateTime.Now.AddDays(day.Value).ToLongDateString());
        }
        Launch(adsReady: false); // no continue offer
        Data.sessionRecord = session;
        Do(StartAndHold);
        Do("trigger fire Ball_m", "trigger Player Ball_s", "wait 1.3");
        Assert.Equal(shown, TextOf("GameOverBestScore"));
        Assert.Equal(Math.Max(best, 2f), Save.GetBestScore());
        Assert.Equal(shown.EndsWith("!"), Log.ToString().Contains("[sound] record_audio"));
    }

    [Fact]
    public void AStartedRunStopsTheMenusBestAndLevelSwap()
    {
        Launch();
        Data.thealthProdect = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
        Do("wait 5", "tap 540 960"); // the swap is in its second cycle
        bool best = Player.menuBest1.activeSelf;
        Do("wait 2");
        Assert.Equal(best, Player.menuBest1.activeSelf);
    }

    [Fact]
    public void ATapOnAMenuButtonStartsNoRun()
    {
        Launch();
        Do("tap 135 200", "wait 1");
        Assert.Equal(Retry, Player.status);
        Assert.Equal(0, Sizes.Sum(Count));
    }

    [Theory]
    [InlineData(540, 960, GiftReward)] // the game area: skip to the game-over screen
    [InlineData(540, 700, BonusReward)] // the continue button: the count goes on
    public void ATapDuringTheContinueCountSkipsItUnlessOnUi(int x, int y, PlayerController.GameStatus status)
    {
        Launch();
        Do("tap 540 960", "wait 0.5", "trigger Player Ball_m", "wait 1.2", $"tap {x} {y}");
        Assert.Equal(status, Player.status);
    }

    [Theory]
    [InlineData(540, 1500, Retry, 2)] // off the UI: the scene loads again, on the menu
    [InlineData(540, 800, GiftReward, 1)] // the gift panel's watch button: the screen stays
    public void ATapOnTheGameOverScreenReturnsToTheMenuUnlessOnUi(int x, int y, PlayerController.GameStatus status, int loads)
    {
        Launch(adsReady: false);
        // The scene's game-over screen has no button of its own: the gift panel puts one there.
        Do("tap 540 960", "wait 0.5", "trigger Player Ball_m", "wait 1.3", "click showGiftPannel", $"tap {x} {y}", "wait 0.1");
        Assert.Equal(status, Player.status);
        Assert.Equal(loads, Regex.Matches(Log.ToString(), "load GameScene").Count);
    }

    [Fact]
    public void ATapOnTheLevelCompleteScreenBeforeItsInterstitialDoesNothing()
    {
        Launch();
        Do(StartAndHold);
        Do("trigger fire Ball_m");
        Data.levelProgress = 20;
        Do("trigger fire Ball_s", "wait 1", "tap 540 960");
        Assert.Equal(OfflineReward, Player.status);
    }

    [Fact]
    public void DuringTheContinueBlinkThePlayerMovesAndFires()
    {
        Launch();
        Do("tap 540 960", "wait 0.5", "trigger Player Ball_m", "wait 1.2", "click continuButton", "press 540 300", "move 800 300", "wait 1");
        Assert.Equal(Continue, Player.status);
        Assert.Equal(6, Count("fire"));
        Assert.Equal(1.354f, Player.transform.position.x, 3);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(0, false)]
    public void AnExtraLargeBallBouncesAt8AndWithSkin2ItShinesAndDings(int skin, bool shines)
    {
        Save.SetFirePower(2500);
        Save.SetSkin(skin);
        Launch(seed: 11);
        Do(StartAndHold);
        Do("trigger fire Ball_m", "wait 3", "collide Quad Ball_xl");
        Assert.Equal(8f, Session.Find("Ball_xl").GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(shines, GameObject.Find("shine") != null);
        Assert.Equal(shines, Log.ToString().Contains("[sound] coin_hit"));
        Do("wait 0.5"); // the flash is over
        Assert.Null(GameObject.Find("shine"));
    }

    [Fact]
    public void AnExtraLargeBallKeepsItsVelocityThroughTheGameOverFreeze()
    {
        Save.SetFirePower(2500);
        Launch(seed: 11);
        Do(StartAndHold);
        Do("trigger fire Ball_m", "wait 3", "collide Quad Ball_xl", "trigger Player Ball_xl", "wait 1.3");
        Assert.Equal(8f, Session.Find("Ball_xl").GetComponent<Rigidbody2D>().velocity.y);
    }
}
