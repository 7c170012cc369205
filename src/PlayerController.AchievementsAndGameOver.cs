/*
 * Handles skin achievements, the player's trigger contacts with balls and coins, and the steps
 * from a ball hit to the post-game panels, all driven by the shared status field. A ball contact
 * while status is LevelComplete starts the GameOver coroutine, which switches status to
 * UpgradeReward, freezes every tagged ball, flashes the hit ball and the player, then restores the
 * balls and calls RefreshStatusPanels to show the panels for the new status. Coin contacts add
 * coins both in that play state and in the two reward states. checkAchivement compares saved
 * progress counters with per-skin thresholds, and showAchivementPannel and
 * AchivementPannelCloseClick open and close the announcement. continueButtonCounter runs a
 * countdown on the continue button before showing the game-over screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public partial class PlayerController : MonoBehaviour {

    /// <summary>
    /// Tests every skin index below skinMaterials.Length that IsSkinUnlocked reports as locked.
    /// Index 0 and any index above 15 have no condition and are skipped. A met condition runs the
    /// same five steps: announce the skin, set its achievement flag, unlock it, add one through
    /// AddLockedSkinNum, and mark it as new. When several conditions are met in one call, each
    /// showAchivementPannel call overwrites the sprite and text, so the panel ends up showing the
    /// highest index unlocked in that pass.
    /// </summary>
    void checkAchivement()
    {
        // The loop bound comes from skinMaterials. With fewer than 16 materials, the higher
        // achievements are never tested.
        for(int i = 0; i < skinMaterials.Length; i++){
            if(SaveData.GetInstance().IsSkinUnlocked(i) == false){
                if(i == 1){
                    // Skins 1, 2 and 11 read GetGamesNum with thresholds 5, 25 and 100. A count of
                    // 30 unlocks 1 and 2 in the same pass if both are still locked.
                    if(SaveData.GetInstance().GetGamesNum() >= 5){
                        showAchivementPannel(1, LocalizationManager.GetInstance.GetText("Play5Games"));
                        SaveData.GetInstance().SetFiveGamesPlayed();
                        SaveData.GetInstance().UnlockSkin(1);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(1);
                    }
                }else if(i == 2) {
                    if(SaveData.GetInstance().GetGamesNum() >= 25){
                        showAchivementPannel(2, LocalizationManager.GetInstance.GetText("Play25Games"));
                        SaveData.GetInstance().SetTwentyFiveGamesPlayed();
                        SaveData.GetInstance().UnlockSkin(2);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(2);
                    }
                }else if(i == 3) {
                    // Skins 3, 9 and 10 share GetBestScore with thresholds 1000, 25000 and 50000,
                    // so a best score of 30000 unlocks 3 and 9 but not 10.
                    if(SaveData.GetInstance().GetBestScore() >= 1000f){
                        showAchivementPannel(3, LocalizationManager.GetInstance.GetText("Get1000Scores"));
                        SaveData.GetInstance().SetThousandScoreReached();
                        SaveData.GetInstance().UnlockSkin(3);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(3);
                    }
                }else if(i == 4) {
                    if(SaveData.GetInstance().GetFireSpeed() >= 50f){
                        showAchivementPannel(4, LocalizationManager.GetInstance.GetText("UpGradeFireSpeedTo50"));
                        SaveData.GetInstance().SetFiftyBpsReached();
                        SaveData.GetInstance().UnlockSkin(4);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(4);
                    }
                }else if(i == 5) {
                    if(SaveData.GetInstance().GetFirePower() >= 300f){
                        showAchivementPannel(5, LocalizationManager.GetInstance.GetText("UpgradeFirePowerTo300"));
                        SaveData.GetInstance().SetPower300Reached();
                        SaveData.GetInstance().UnlockSkin(5);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(5);
                    }
                }else if(i == 6) {
                    // Skins 6 and 8 both read GetBlastBallNum, at 1000 and 10000.
                    if(SaveData.GetInstance().GetBlastBallNum() >= 1000f){
                        showAchivementPannel(6, LocalizationManager.GetInstance.GetText("Blast1000Balls"));
                        SaveData.GetInstance().SetBallsBlast1000();
                        SaveData.GetInstance().UnlockSkin(6);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(6);
                    }
                }else if(i == 7) {
                    if(SaveData.GetInstance().GetCoinsRate() >= 500f){
                        showAchivementPannel(7, LocalizationManager.GetInstance.GetText("UpgradeCoinTo500"));
                        SaveData.GetInstance().SetCoins500Reached();
                        SaveData.GetInstance().UnlockSkin(7);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(7);
                    }
                }else if(i == 8) {
                    if(SaveData.GetInstance().GetBlastBallNum() >= 10000f){
                        showAchivementPannel(8, LocalizationManager.GetInstance.GetText("Blast10000Balls"));
                        SaveData.GetInstance().SetBallsBlast10000();
                        SaveData.GetInstance().UnlockSkin(8);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(8);
                    }
                }else if(i == 9) {
                    if(SaveData.GetInstance().GetBestScore() >= 25000f){
                        showAchivementPannel(9, LocalizationManager.GetInstance.GetText("Get25000Scores"));
                        SaveData.GetInstance().SetTwentyFiveThousandScoreReached();
                        SaveData.GetInstance().UnlockSkin(9);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(9);
                    }
                }else if(i == 10) {
                    if(SaveData.GetInstance().GetBestScore() >= 50000f){
                        showAchivementPannel(10, LocalizationManager.GetInstance.GetText("Get50000Scores"));
                        SaveData.GetInstance().SetFiftyThousandScoreReached();
                        SaveData.GetInstance().UnlockSkin(10);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(10);
                    }
                }else if(i == 11) {
                    if(SaveData.GetInstance().GetGamesNum() >= 100){
                        showAchivementPannel(11, LocalizationManager.GetInstance.GetText("Play100Games"));
                        SaveData.GetInstance().SetHundredGamesPlayed();
                        SaveData.GetInstance().UnlockSkin(11);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(11);
                    }
                }else if(i == 12) {
                    // Skins 12, 13 and 14 read GetCheckedNum with thresholds 2, 3 and 7. A value
                    // of 3 unlocks 12 and 13 together if both are still locked.
                    if(SaveData.GetInstance().GetCheckedNum() >= 2){
                        showAchivementPannel(12, LocalizationManager.GetInstance.GetText("Checked2Days"));
                        SaveData.GetInstance().SetOneDayPassed();
                        SaveData.GetInstance().UnlockSkin(12);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(12);
                    }
                }else if(i == 13) {
                    if(SaveData.GetInstance().GetCheckedNum() >= 3){
                        showAchivementPannel(13, LocalizationManager.GetInstance.GetText("Checked3Days")); 
                        SaveData.GetInstance().SetThreeDaysPassed();
                        SaveData.GetInstance().UnlockSkin(13);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(13);
                    }
                }else if(i == 14) {
                    if(SaveData.GetInstance().GetCheckedNum() >= 7){
                        showAchivementPannel(14, LocalizationManager.GetInstance.GetText("Checked7Days"));
                        SaveData.GetInstance().SetSevenDaysPassed();
                        SaveData.GetInstance().UnlockSkin(14);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(14);
                    }
                }else if(i == 15) {
                    // This skin has no counter threshold. It unlocks whenever IsHalloween returns
                    // true while the skin is still locked.
                    if(SaveData.GetInstance().IsHalloween()){
                        showAchivementPannel(15, LocalizationManager.GetInstance.GetText("WatchAds"));
                        SaveData.GetInstance().SetHalloween();
                        SaveData.GetInstance().UnlockSkin(15);
                        SaveData.GetInstance().AddLockedSkinNum(1);
                        SaveData.GetInstance().MarkNewSkin(15);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the announcement for skin index tag with text des. The panel is activated first
    /// because GetComponentInChildren without includeInactive only finds components on active
    /// objects, so the RawImage lookup needs the panel to be active. The RawImage's position is
    /// treated as a screen point and converted to world space with the main camera, so the
    /// particles move to where the image appears. tag indexes skinSprites directly and must be
    /// below its length.
    /// </summary>
    void showAchivementPannel(int tag, string des) {
        achivementPannel.SetActive(true);
        Vector3 v = Camera.main.ScreenToWorldPoint(achivementPannel.GetComponentInChildren<RawImage>().transform.position);
        ParticleManager.Instance.particleMove(v);
        skinImage.sprite = skinSprites[tag];
        achivementDescribe.text = des;
    }

    /// <summary>
    /// Button handler that undoes showAchivementPannel: it hides the panel and turns off the
    /// particles that were moved to it.
    /// </summary>
    public void AchivementPannelCloseClick() {
        achivementPannel.SetActive(false);
        ParticleManager.Instance.disableParticle();
    }



    /// <summary>
    /// Sets the panels and UI to match status. Retry, UpgradeReward and Tutorial hide the play
    /// panel, while LevelComplete and Continue show it and call setPlayingUI. GiftReward only swaps
    /// the menu panel for the game-over panel, with no setup call. OfflineReward hands off to
    /// OnLevelStarted without touching any panels here, and any other status leaves everything
    /// unchanged.
    /// </summary>
    public void RefreshStatusPanels()
    {
        if (status == GameStatus.Retry)
        {
            PlayPannel.SetActive(false);
            GameOverPannel.SetActive(false);
            setStartUI();
        }
        else if (status == GameStatus.LevelComplete)
        {
            PlayPannel.SetActive(true);
            GameOverPannel.SetActive(false);
            setPlayingUI();
        }
        else if (status == GameStatus.UpgradeReward)
        {
            PlayPannel.SetActive(false);
            GameOverPannel.SetActive(false);
            setPreGameOver();
        }
        else if (status == GameStatus.GiftReward)
        {
            MenuPannel.SetActive(false);
            GameOverPannel.SetActive(true);
        }
        else if (status == GameStatus.Continue)
        {
            PlayPannel.SetActive(true);
            GameOverPannel.SetActive(false);
            setPlayingUI();
        }
        else if (status == GameStatus.Tutorial) 
        {
            PlayPannel.SetActive(false);
            MenuPannel.SetActive(true);
            GameOverPannel.SetActive(false);
            setTutorialUI();
        }
        else if (status == GameStatus.OfflineReward)
        {
            OnLevelStarted();
        }
    }

    /// <summary>
    /// Ball hits count only while status is LevelComplete. Coins are collected in that state and
    /// also in UpgradeReward and GiftReward.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (status == GameStatus.LevelComplete)
        {
            if (coll.gameObject.tag == "Ball_s" || coll.gameObject.tag == "Ball_m" || coll.gameObject.tag == "Ball_l" || coll.gameObject.tag == "Ball_xl")
            {
                // Every tween is paused before the coroutine starts. GameOver later restarts the
                // coin, cloud and ball tweens it needs.
                DOTween.PauseAll();
                AudioManager.Instance.PlayDieAudio();
                // StartCoroutine runs GameOver up to its first yield right away, so status is
                // already UpgradeReward when this call returns. Any further ball contact then
                // reaches the coin-only branch instead of starting a second GameOver.
                StartCoroutine(GameOver(coll.gameObject));
            }
            else if (coll.gameObject.tag == "Coin_y" && coll.gameObject.name != "added")
            {
                // Renaming the coin to "added" marks it as collected, so a later trigger contact
                // with the same coin fails the name check above.
                coll.gameObject.name = "added";
                AudioManager.Instance.PlayCoinAudio();
                // Coins per pickup are the coins rate times 0.01 plus 0.9, rounded up. A rate of 0
                // gives ceil(0.9) = 1, 250 gives ceil(3.4) = 4, and 500 gives ceil(5.9) = 6.
                int addCoin = (int)Mathf.Ceil(SaveData.GetInstance().GetCoinsRate() * 0.01f + 0.9f);
                runCoins +=addCoin;

                GotCoinAnmation(coll.gameObject, addCoin);

                AddCoins(addCoin);
            }
        }else if (status == GameStatus.UpgradeReward || status == GameStatus.GiftReward) {
// This is the same pickup as above, so coins keep being collected during the reward states. Ball
// contacts in these states do nothing.
if (coll.gameObject.tag == "Coin_y" && coll.gameObject.name != "added")
            {
                coll.gameObject.name = "added";
                AudioManager.Instance.PlayCoinAudio();
                int addCoin = (int)Mathf.Ceil(SaveData.GetInstance().GetCoinsRate() * 0.01f + 0.9f);
                runCoins +=addCoin;
                GotCoinAnmation(coll.gameObject, addCoin);
                AddCoins(addCoin);    
            }
        }
    }

    /// <summary>
    /// Status changes before the first yield so that it takes effect at once. The balls stay frozen
    /// for about 1.1 seconds: six 0.1-second flash steps plus a 0.5-second pause. After that they
    /// get their saved velocities back and the panels are refreshed. col is the ball that was hit.
    /// </summary>
    IEnumerator GameOver(GameObject col)
    {
        status = GameStatus.UpgradeReward;

        GameData.GetInstance().todayPlayedGames++;

        // Restarting the coin tweens undoes PauseAll for coins, so they keep animating while the
        // balls stand still.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin_y");

        foreach(GameObject coinObj in coins) {
            DOTween.Restart(coinObj.transform, true, -1);
        }


        ShakeCamera(1f, 0.08f);


        // Each ball's velocity is stored at the same index as the ball, so it can be restored from
        // that index later. Gravity is zeroed along with the velocity so the balls hang in place.
        // Balls that get a tag after this lookup are neither frozen nor restored here.
        GameObject[] ballS = GameObject.FindGameObjectsWithTag("Ball_s");
        Vector2[] velBallS = new Vector2[ballS.Length];
        int i = 0;
        foreach(GameObject ball in ballS) {
            ball.GetComponent<Rigidbody2D>().gravityScale =0f;
            velBallS[i] = ball.GetComponent<Rigidbody2D>().velocity;
            ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            DOTween.Pause(ball.transform);
            i++;
        }


        GameObject[] ballM = GameObject.FindGameObjectsWithTag("Ball_m");
        Vector2[] velBallM = new Vector2[ballM.Length];
        i = 0;
        foreach(GameObject ball in ballM) {
            ball.GetComponent<Rigidbody2D>().gravityScale =0f;
            velBallM[i] = ball.GetComponent<Rigidbody2D>().velocity;
            ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero; 

     
            DOTween.Pause(ball.transform);

            i++;
        }


        GameObject[] ballL = GameObject.FindGameObjectsWithTag("Ball_l");
        Vector2[] velBallL = new Vector2[ballL.Length];
        i = 0;
        foreach(GameObject ball in ballL) {
            ball.GetComponent<Rigidbody2D>().gravityScale =0f;
            velBallL[i] = ball.GetComponent<Rigidbody2D>().velocity;
            ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

            DOTween.Pause(ball.transform);
            
            i++;
        }

        GameObject[] ballXL = GameObject.FindGameObjectsWithTag("Ball_xl");
        Vector2[] velBallXL = new Vector2[ballXL.Length];
        i = 0;
        foreach(GameObject ball in ballXL) {
            ball.GetComponent<Rigidbody2D>().gravityScale =0f;
            velBallXL[i] = ball.GetComponent<Rigidbody2D>().velocity;
            // Of the four ball sizes, only Ball_xl bodies are also put to sleep.
            ball.GetComponent<Rigidbody2D>().Sleep();
            ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

            DOTween.Pause(ball.transform);
            
            i++;
        }
        // Each flash step checks col because the hit ball can be destroyed during the waits, and
        // Unity's null comparison is true for destroyed objects.
        if (col != null)
        {
            
            col.GetComponentInChildren<TextMeshPro>().color = Color.red;
            playerBody.GetComponent<SpriteRenderer>().color = Color.red;
        }
        yield return new WaitForSeconds(0.1f);
        if (col != null)
        {
            col.GetComponentInChildren<TextMeshPro>().color = Color.white;
            playerBody.GetComponent<SpriteRenderer>().color = Color.white;
     
        }
        yield return new WaitForSeconds(0.1f);
        if (col != null)
        {

            col.GetComponentInChildren<TextMeshPro>().color = Color.red;
            playerBody.GetComponent<SpriteRenderer>().color = Color.red;

        }
        yield return new WaitForSeconds(0.1f);
        if (col != null)
        {

            col.GetComponentInChildren<TextMeshPro>().color = Color.white;
            playerBody.GetComponent<SpriteRenderer>().color = Color.white;

        }
         yield return new WaitForSeconds(0.1f);
         if (col != null)
        {

            col.GetComponentInChildren<TextMeshPro>().color = Color.red;
            playerBody.GetComponent<SpriteRenderer>().color = Color.red;

        }
         yield return new WaitForSeconds(0.1f);
         if (col != null)
        {

            col.GetComponentInChildren<TextMeshPro>().color = Color.white;
            playerBody.GetComponent<SpriteRenderer>().color = Color.white;

        }
        // This pause follows the three red and white flashes, before the scene resumes.
        yield return new WaitForSeconds(0.5f);
        int current = SaveData.GetInstance().GetSkin();


        // Cloud tweens restart only when the current skin is not 4, 5, 6, 7, 8, 9 or 12. With
        // those skins the clouds stay paused from PauseAll.
        if(!(current == 4 || current == 5 || current == 6 || current == 7 || current == 8 || current == 9 || current == 12)) {
            GameObject[] clouds = GameObject.FindGameObjectsWithTag("Cloud");
            foreach(GameObject cloud in clouds) {
                DOTween.Restart(cloud.transform, true, -1);
            }
        }

        

        SkinAnimation.Instance.SkinAnimationRestart();

        i = 0;
        // A ball destroyed during the freeze is skipped, but i still advances so it stays aligned
        // with velBallS. Gravity becomes 0.5 whatever it was before the freeze.
        foreach(GameObject ball in ballS) {
            if (ball != null) {
                ball.GetComponent<Rigidbody2D>().velocity = velBallS[i];
                ball.GetComponent<Rigidbody2D>().gravityScale =0.5f;
                DOTween.Restart(ball.transform, true, -1);
                // A ball whose saved velocity was zero is pushed horizontally toward x = 0 at
                // speed 2. A ball at x = -1.5 gets (2, 0), one at x = 3 gets (-2, 0), and one
                // exactly at x = 0 goes right.
                if(ball.GetComponent<Rigidbody2D>().velocity == Vector2.zero) {
                    if(ball.transform.position.x <= 0) {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
                    }else {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
                    }
                }
            }
            i++;
        }

        i = 0;
        // This is the same restore as the Ball_s loop, indexed into velBallM.
        foreach(GameObject ball in ballM) {
            if (ball != null) {
                ball.GetComponent<Rigidbody2D>().velocity = velBallM[i];
                ball.GetComponent<Rigidbody2D>().gravityScale =0.5f;
                DOTween.Restart(ball.transform, true, -1);
                if(ball.GetComponent<Rigidbody2D>().velocity == Vector2.zero) {
                    if(ball.transform.position.x <= 0) {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
                    }else {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
                    }
                }
            }
            i++;
        }

        i = 0;
        // This is the same restore again, indexed into velBallL.
        foreach(GameObject ball in ballL) {
            if (ball != null) {
                ball.GetComponent<Rigidbody2D>().velocity = velBallL[i];
                ball.GetComponent<Rigidbody2D>().gravityScale =0.5f;
                DOTween.Restart(ball.transform, true, -1);
                if(ball.GetComponent<Rigidbody2D>().velocity == Vector2.zero) {
                    if(ball.transform.position.x <= 0) {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
                    }else {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
                    }
                }
            }
            i++;
        }

        i = 0;
        // These Ball_xl bodies were put to sleep during the freeze and are restored the same way
        // as the other sizes.
        foreach(GameObject ball in ballXL) {
            if (ball != null) {
                ball.GetComponent<Rigidbody2D>().velocity = velBallXL[i];
                ball.GetComponent<Rigidbody2D>().gravityScale =0.5f;
                DOTween.Restart(ball.transform, true, -1);
                if(ball.GetComponent<Rigidbody2D>().velocity == Vector2.zero) {
                    if(ball.transform.position.x <= 0) {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
                    }else {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
                    }
                }
            }
            i++;
        }
        // If status is still UpgradeReward, this hides the play and game-over panels and calls
        // setPreGameOver. If status changed during the waits, the panels follow that status
        // instead.
        RefreshStatusPanels();
    }
    /// <summary>
    /// Counts down on the continue button from 5 to 0, holding each number for one second, so the
    /// button stays up for six seconds. tapToSkip appears once the 3 has been shown for its full
    /// second. When the count ends, the button is hidden and ShowGameOverScreen runs.
    /// </summary>
    IEnumerator continueButtonCounter() {
			continuButton.gameObject.SetActive(true);
			counter.text = "5";
			// The start value is parsed back from the text just set, so it is 5.
			int timer = int.Parse(counter.text);
			while (timer >= 0 ) {
				counter.text = timer.ToString();
				yield return new WaitForSeconds (1);
				// This check runs after the wait, so tapToSkip appears three seconds in, as the
				// display moves from 3 to 2.
				if (timer == 3) {
					tapToSkip.gameObject.SetActive (true);
				}
				timer--;
			}
			continuButton.gameObject.SetActive(false);
			ShowGameOverScreen ();
    }
}
