/*
 * Plays one whole job of the game per test through the GameTest harness: each test saves its
 * starting values, launches a Session, feeds it typed commands (taps, presses, drags, waits,
 * triggers and collisions) and then reads back the player's status, the rendered Screen text,
 * scene objects found by tag or name, saved values and the lines written to Log. Commands run in
 * the order given, so the checks between Do calls see the run at that moment. Ball numbers are set
 * with Number once a ball exists, which makes the damage and score arithmetic exact.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerController.GameStatus;

/// <summary>One test a job of play, each played as the host plays it (seed 1: the first balls are medium).</summary>
public class PlayTests : GameTest
{
    /// <summary>Page 1 shows at launch; taps 1 and 2 turn to pages 2 and 3; tap 3 starts (tapCount 3).</summary>
    [Fact]
    public void TutorialPagesTurnByTapsAndTheLastTapStartsTheFirstRun()
    {
        // Without the finished flag the tutorial opens, and IsTutorialComplete stays false until
        // the third tap, which is checked just before it.
        Launch(tutorialDone: false);
        Assert.Equal(Tutorial, Player.status);
        Assert.Contains("panel TutorialPannel", Screen);
        Assert.Contains("text fingerTutorialText", Screen);
        Do("tap 540 960");
        Assert.DoesNotContain("text fingerTutorialText", Screen);
        Assert.Contains("text upgradeTutorialText", Screen);
        Do("tap 540 960");
        Assert.DoesNotContain("text upgradeTutorialText", Screen);
        Assert.Contains("text tapTutorialText", Screen);
        Assert.False(Save.IsTutorialComplete());
        // The third tap both ends the tutorial and starts the run; LevelComplete is the status a
        // running game has throughout these tests.
        Do("tap 540 960");
        Assert.Equal(LevelComplete, Player.status);
        Assert.True(Save.IsTutorialComplete());
        Assert.DoesNotContain("panel TutorialPannel", Screen);
        Assert.Contains("panel PlayPannel", Screen);
    }

    [Fact]
    public void ATapOnTheGameAreaStartsARunWithABallFromAnEdgeEvery3Seconds()
    {
        Launch();
        // The centre of the screen lies on the game area rather than on a menu button, so this tap
        // starts a run.
        Do("tap 540 960");
        GameObject ball = Session.Find("Ball_m");
        Assert.True(ball.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Mathf.Abs(ball.transform.position.x) > 2.19f); // not yet fully on the screen
        Do("wait 1");
        string screen = Screen;
        Assert.Equal(LevelComplete, Player.status);
        Assert.Contains("text PlayingScore: 0", screen);
        // The bar reads popped over needed small balls. Level 0 needs 21, which is why the
        // level-up test sets levelProgress to 20 and lets one pop finish it.
        Assert.Contains("slider levelSlider: 0/21", screen);
        Assert.DoesNotContain("panel menuBottonPannel", screen);
        Assert.DoesNotContain("panel menuTopPannel", screen);
        Assert.False(ball.GetComponent<Rigidbody2D>().isKinematic); // let fall, pushed inwards
        Assert.Equal(2f, Mathf.Abs(ball.GetComponent<Rigidbody2D>().velocity.x));
        Assert.Equal("1", ball.GetComponentInChildren<TextMeshPro>().text);
        Assert.Equal("sprites_0", ball.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(-1, ball.GetComponentInChildren<TextMeshPro>().sortingOrder);
        // The second ball must not be there at 2.9 s after the tap but must be there at 3.1 s,
        // which pins the spawn interval near 3 seconds.
        Do("wait 1.9");
        Assert.Equal(1, Count("Ball_m"));
        Do("wait 0.2");
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball_m");
        Assert.Equal(2, balls.Length);
        Assert.Equal(-2, balls[1].GetComponent<SpriteRenderer>().sortingOrder); // drawn below the older one
    }

    [Fact]
    public void DraggingMovesThePlayerAndTurnsItsWheelsHoldingFiresWithSoundRecoilAndAura()
    {
        Launch();
        Do("tap 540 960", "press 540 300");
        // The wheel angle is read before the drag so the turn is checked as a change: the 260
        // pixel move to the right turns it by -7.
        float wheel = Player.leftWheel.transform.localEulerAngles.z;
        Do("move 800 300", "wait 0.2");
        Assert.Equal(1.354f, Player.transform.position.x, 3); // the world x under screen x 800
        Assert.Equal(wheel - 7, Player.leftWheel.transform.localEulerAngles.z, 3);
        Assert.Equal(1, Count("fire"));
        Assert.Contains("[sound] shot_audio volume 1", Log.ToString());
        Assert.True(Player.playerBody.transform.position.y < -2.1f); // the recoil
        Assert.NotNull(GameObject.Find("auraParticle(Clone)"));
    }

    [Fact]
    public void HitsTakeTheirDamageAndScoreThenAMediumBallSplitsInTwoHalvesAndASmallOnePops()
    {
        Save.SetFirePower(120); // ceil(120 / 50) = 3 a hit
        Launch();
        Do("tap 540 960", "press 540 300", "wait 1", "release");
        // Setting 5 makes the sums exact: the first hit leaves 5 - 3 = 2, and the second takes it
        // to zero and splits it into two small balls showing 2 each.
        Number("Ball_m", 5);
        Do("trigger fire Ball_m");
        Assert.Equal("2", Session.Find("Ball_m").GetComponentInChildren<TextMeshPro>().text);
        Assert.Contains("text PlayingScore: 3", Screen);
        Do("trigger fire Ball_m");
        Assert.Equal(0, Count("Ball_m"));
        Assert.Equal(new[] { "2", "2" }, GameObject.FindGameObjectsWithTag("Ball_s").Select(b => b.GetComponent<Text>().text));
        Assert.NotNull(GameObject.Find("popParticle1(Clone)"));
        Assert.Contains("slider levelSlider: 0/21", Screen);
        Do("trigger fire Ball_s");
        Assert.Equal(1, Count("Ball_s"));
        Assert.NotNull(GameObject.Find("popParticle0(Clone)"));
        // The split and the pop log explore_audio twice together, and both count towards the blast
        // total of 2.
        Assert.Equal(2, Regex.Matches(Log.ToString(), "explore_audio").Count);
        Assert.Equal(2f, Save.GetBlastBallNum());
        // The score adds the full damage of each hit, even where less was left: 3 + 3 + 3 = 9.
        Assert.Contains("text PlayingScore: 9", Screen);
        // Only the pop moves the bar; the split left it at 0/21.
        Assert.Contains("slider levelSlider: 1/21", Screen);
    }

    [Fact]
    public void TheGroundBouncesABallTheEdgeRemovesItAndALowBallShowsItsShadow()
    {
        Launch();
        Do("tap 540 960", "wait 1", "collide Quad Ball_m");
        GameObject ball = Session.Find("Ball_m");
        Assert.Equal(6f, ball.GetComponent<Rigidbody2D>().velocity.y);
        Assert.NotNull(GameObject.Find("hitParticle(Clone)"));
        Assert.Contains("[sound] hit_audio", Log.ToString());
        SpriteRenderer shadow = ball.transform.Find("shadowObj").GetComponent<SpriteRenderer>();
        Assert.Equal(0f, shadow.color.a);
        // Physics is not simulated: the ball falls below y -1 by hand.
        ball.transform.position = new Vector3(1, -2, 0);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
        // One frame lets the shadow follow the lowered ball: it shows at alpha 0.2 and sits 0.7
        // below it.
        Game.Frame();
        Assert.Equal(0.2f, shadow.color.a, 3);
        Assert.Equal(new Vector3(1, -2.7f, 0), shadow.transform.position);
        Do("trigger Edge Ball_m");
        Assert.Equal(0, Count("Ball_m"));
    }

    [Fact]
    public void APoppedBallDropsACoinThatPaysByCoinRateAndFliesToTheCounter()
    {
        Save.SetCoinsRate(250); // ceil(2.5 + 0.9) = 4 a coin
        Launch();
        Do("tap 540 960", "press 540 300", "wait 1", "release", "trigger fire Ball_m", "trigger fire Ball_s");
        Assert.Equal(1, Count("Coin_y"));
        // Picking the coin adds 4 to the saved coins, shows it on the counter and raises a
        // coinValue label reading $4.
        Do("trigger Player Coin_y");
        Assert.Equal(4f, Save.GetCurrentCoins());
        Assert.Equal("4", TextOf("coinText"));
        Assert.Equal("$4", GameObject.Find("coinValue(Clone)").GetComponentInChildren<TextMesh>().text);
        Assert.Contains("[sound] coin_audio", Log.ToString());
        Do("wait 0.3");
        Assert.Equal(0, Count("Coin_y"));
    }

    [Fact]
    public void AFullLevelBarClearsTheBallsRaisesTheLevelAndATapOnTheScreenStartsTheNext()
    {
        Launch();
        Do("tap 540 960", "press 540 300", "wait 1", "release", "trigger fire Ball_m");
        Data.levelProgress = 20; // 20 of the 21 small balls of level 0 popped
        // The last pop fills the bar: the level rises to 1, the remaining balls are cleared and
        // the status turns OfflineReward, the level complete screen.
        Do("trigger fire Ball_s", "wait 0.2");
        Assert.Equal(OfflineReward, Player.status);
        Assert.Equal(1f, Save.GetCurrentLevel());
        Assert.Equal(0, Count("Ball_s"));
        Assert.NotNull(GameObject.Find("levelUpParticle0(Clone)"));
        string screen = Screen;
        Assert.Contains("text levelSuccessText: Level  1  Complete", screen);
        Assert.Contains("panel menuBottonPannel", screen);
        Assert.DoesNotContain("slider levelSlider", screen);
        Assert.DoesNotContain("showInterstitial", Log.ToString());
        // The interstitial is requested only after this wait; until then a tap on this screen does
        // nothing.
        Do("wait 2");
        Assert.Contains("[android] showInterstitial()", Log.ToString());
        Do("tap 540 960");
        Assert.Equal(LevelComplete, Player.status);
        screen = Screen;
        Assert.Contains("slider levelSlider: 0/23", screen);
        Assert.Contains("text minLevel: 1", screen);
        Assert.DoesNotContain("levelSuccessText", screen);
    }

    [Fact]
    public void ABallOnThePlayerFreezesTheRunCountsTheContinueOfferDownAndShowsTheGameOverScreen()
    {
        Launch();
        Do("tap 540 960", "press 540 300", "wait 1", "release", "trigger fire Ball_m", "trigger fire Ball_s", "trigger Player Ball_s");
        // On the hit the player turns red, the ball loses its gravity and the camera leaves its
        // rest position (0, 0, -10).
        Assert.Equal(Color.red, Player.playerBody.GetComponent<SpriteRenderer>().color);
        Assert.Equal(0f, Session.Find("Ball_s").GetComponent<Rigidbody2D>().gravityScale);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        // Counted from the hit, the offer shows 5 at 1.2 s, 2 at 4.6 s and 0 at 6.6 s, and
        // tapToSkip shows only late in the count.
        Do("wait 1.2");
        Assert.Contains("text counter: 5", Screen);
        Assert.DoesNotContain("tapToSkip", Screen);
        Do("wait 3.4");
        Assert.Contains("text counter: 2", Screen);
        Assert.Contains("text tapToSkip", Screen);
        Do("wait 2");
        Assert.Contains("text counter: 0", Screen);
        Do("wait 1");
        Assert.Equal(GiftReward, Player.status);
        string screen = Screen;
        // With no fire power saved each hit scores 1, so the two hits give 2; with no best saved
        // this is a new record and record_audio plays.
        Assert.Contains("text GameOverScore: 2", screen);
        Assert.Contains("text GameOverBestScore: New Record !", screen);
        // 5% is one pop out of level 0's 21, since 1 / 21 rounds to 5%.
        Assert.Contains("text gameOverLevelText: Level  1     5% Complete", screen);
        Assert.Contains("[sound] record_audio", Log.ToString());
        Assert.Equal(1, Save.GetGamesNum());
        Do("wait 29.3"); // the screen came at about 7.1 s; it goes back 30 s later
        Assert.Equal(GiftReward, Player.status);
        Do("wait 0.4");
        // Two loads of GameScene are logged: the one at launch and the return to the menu.
        Assert.Equal(2, Regex.Matches(Log.ToString(), "load GameScene").Count);
        Assert.Equal(Retry, Player.status);
    }
}
