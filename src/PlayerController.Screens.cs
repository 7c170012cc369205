/*
 * Drives the screens around a run: the tap-through tutorial, the start menu with offline earnings
 * and daily check-in, level-up, the game-over screen with best, session and daily records, and the
 * buttons that ask for rewarded ads. The methods share the status field, the GameData and SaveData
 * singletons and the javaActivity bridge, through which ads are requested and stats are sent under
 * string keys. A run ends in setPreGameOver, which either queries the continue reward or goes
 * straight to ShowGameOverScreen. That screen starts autoReturnCoroutine, which bonusButtonClick
 * stops and ResetAutoReturnTimer replaces with a shorter one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public partial class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Sets status to BonusReward first. A run that has not yet continued reports its sessions and
    /// playTime under the plain keys and only queries the "continue" reward, leaving the game-over
    /// screen to be shown elsewhere. A run that already continued reports under the continue keys
    /// and shows the game-over screen at once.
    /// </summary>
    private void setPreGameOver()
    {
        status = GameStatus.BonusReward;

        if (!GameData.GetInstance().hasContinued)
        {
            javaActivity.Call("sendToRemoteSessions", "game_sessions");

            javaActivity.Call("sendToRemoteTime", "game_time", playTime);

            javaActivity.Call<bool>("isRewardReady", "continue");
        }
        else
        {
            javaActivity.Call("sendToRemoteContinueSessions", "game_continue_sessions");
            javaActivity.Call("sendToRemoteContinueTime", "game_continue_time", playTime);
            ShowGameOverScreen();
        }
    }


    /// <summary>
    /// Yields one frame, so the particle and the record sound start on the frame after the
    /// coroutine is started, not inside the call that started it.
    /// </summary>
    IEnumerator playNewRecordParticle(Vector3 pos)
    {
        yield return null;
        ParticleManager.Instance.playNewRecordParticle(pos);
        AudioManager.Instance.PlayRecordAudio();
    }




    /// <summary>
    /// Copies levelProgress into the slider. A Unity Slider clamps its value to its range, so the
    /// check is met as soon as progress reaches the slider's maximum. A level-up then clears every
    /// ball on screen, bumps the saved level and redraws the panels for the new status.
    /// </summary>
    public void UpdateLevelProgress()
    {

        levelSlider.value = GameData.GetInstance().levelProgress;
        if (levelSlider.value >= levelSlider.maxValue)
        {
            //levelup
            status = GameStatus.OfflineReward;
            // Each ball tag is given its own size index for the level-up particle: Ball_s 0,
            // Ball_m 1, Ball_l 2 and Ball_xl 3.
            GameObject[] ball1 = GameObject.FindGameObjectsWithTag("Ball_s");
            foreach (GameObject ball in ball1)
            {

                ParticleManager.Instance.BallLevelUpParticle(ball.transform.position, 0);
                Destroy(ball);
            }

            GameObject[] ball2 = GameObject.FindGameObjectsWithTag("Ball_m");
            foreach (GameObject ball in ball2)
            {

                ParticleManager.Instance.BallLevelUpParticle(ball.transform.position, 1);
                Destroy(ball);
            }

            GameObject[] ball3 = GameObject.FindGameObjectsWithTag("Ball_l");
            foreach (GameObject ball in ball3)
            {

                ParticleManager.Instance.BallLevelUpParticle(ball.transform.position, 2);
                Destroy(ball);
            }

            GameObject[] ball4 = GameObject.FindGameObjectsWithTag("Ball_xl");
            foreach (GameObject ball in ball4)
            {

                ParticleManager.Instance.BallLevelUpParticle(ball.transform.position, 3);
                Destroy(ball);
            }

            SaveData.GetInstance().IncrementCurrentLevel();
            // Progress is reset before RefreshStatusPanels so the redrawn slider starts empty.
            GameData.GetInstance().levelProgress = 0;

            RefreshStatusPanels();
        }
    }

    /// <summary>
    /// Shows the bottom menu, hides the level bar and starts the delayed interstitial.
    /// </summary>
    public void OnLevelStarted()
    {


        showMenuBottomPannelAnimation();
        hideLevelUI();
        StartCoroutine(showLevelInterstitial());
    }

    /// <summary>
    /// After two seconds, awaitingMenuTap is set before the activity is asked to show the
    /// interstitial.
    /// </summary>
    IEnumerator showLevelInterstitial()
    {
        yield return new WaitForSeconds(2f);
        awaitingMenuTap = true;
        javaActivity.Call("showInterstitial");
    }



    /// <summary>
    /// Hides the continue button and stops the running counter coroutine, if there is one, so it
    /// cannot act on the game-over screen.
    /// </summary>
    public void ShowGameOverScreen()
    {
        continuButton.gameObject.SetActive(false);
        if (counterCoroutine != null)
        {
            StopCoroutine(counterCoroutine);
        }

        GameOverScore.text = totalScore.ToString();
        float bestScore = SaveData.GetInstance().GetBestScore();
        Vector3 original = GameOverBestScore.transform.localScale;
        StopCoroutine(shiningNewRecord(GameOverBestScore, original));
        // This comparison uses the stored best before SetBestScore overwrites it. A zero score
        // never counts as a record.
        if (totalScore > bestScore && totalScore != 0)
        {

            SaveData.GetInstance().SetBestScore(totalScore);
            GameOverBestScore.text = LocalizationManager.GetInstance.GetText("NewRecord") + " !";
            StartCoroutine(playNewRecordParticle(Camera.main.ScreenToWorldPoint(GameOverScore.transform.position)));
            StartCoroutine(shiningNewRecord(GameOverBestScore, original));
        }
        else
        {
            // A score that is not a new best is checked in turn against the session record and
            // then the daily record. A later label overwrites an earlier one, so a daily record
            // shows over a session record. This branch alone touches the daily record, so a new
            // all-time best leaves the stored daily record as it was.
            GameOverBestScore.text = LocalizationManager.GetInstance.GetText("BestScore") + ": " + bestScore.ToString();
            // The first game over of a session only seeds sessionRecord without any celebration.
            // For example, a score of 40 stores 40, and a later 55 then shows SessionRecord and
            // saves 55.
            if (GameData.GetInstance().sessionRecord == 0)
            {
                GameData.GetInstance().sessionRecord = totalScore;
            }
            else if (totalScore > GameData.GetInstance().sessionRecord && totalScore != 0)
            {
                GameData.GetInstance().sessionRecord = totalScore;
                GameOverBestScore.text = LocalizationManager.GetInstance.GetText("SessionRecord") + " !";

                StartCoroutine(playNewRecordParticle(Camera.main.ScreenToWorldPoint(GameOverScore.transform.position)));
                StartCoroutine(shiningNewRecord(GameOverBestScore, original));
            }

            // Dates are compared as ToLongDateString text, so the stored day must have been
            // written in the same format and culture as currentDate.
            string scoreDate = SaveData.GetInstance().GetDailyRecordDay();
            string scoreRecord = SaveData.GetInstance().GetDailyRecord();
            string currentDate = DateTime.Now.ToLongDateString();
            
            if (totalScore != 0)
            {
                // A stored day of "null" or a record of "0" means there is no daily record yet,
                // and any nonzero score becomes one. On the same day the score must beat the
                // parsed record, so 150 beats a stored "120". On a different day any nonzero score
                // replaces it.
                if (scoreDate != "null" && scoreRecord != "0")
                {
                    if (currentDate == scoreDate)
                    {
                        if (totalScore > float.Parse(scoreRecord))
                        {
                            GameOverBestScore.text = LocalizationManager.GetInstance.GetText("DailyRecord") + " !";
                            StartCoroutine(playNewRecordParticle(Camera.main.ScreenToWorldPoint(GameOverScore.transform.position)));
                            StartCoroutine(shiningNewRecord(GameOverBestScore, original));

                            SaveData.GetInstance().SetDailyRecord(totalScore.ToString());
                            SaveData.GetInstance().SetDailyRecordDay(currentDate);
                        }
                    }
                    else
                    {
                        GameOverBestScore.text = LocalizationManager.GetInstance.GetText("DailyRecord") + " !";
                        StartCoroutine(playNewRecordParticle(Camera.main.ScreenToWorldPoint(GameOverScore.transform.position)));
                        StartCoroutine(shiningNewRecord(GameOverBestScore, original));
                        SaveData.GetInstance().SetDailyRecord(totalScore.ToString());
                        SaveData.GetInstance().SetDailyRecordDay(currentDate);
                    }
                }
                else
                {
                    GameOverBestScore.text = LocalizationManager.GetInstance.GetText("DailyRecord") + " !";
                    StartCoroutine(playNewRecordParticle(Camera.main.ScreenToWorldPoint(GameOverScore.transform.position)));
                    StartCoroutine(shiningNewRecord(GameOverBestScore, original));
                    SaveData.GetInstance().SetDailyRecord(totalScore.ToString());
                    SaveData.GetInstance().SetDailyRecordDay(currentDate);
                }
            }

        }


        // The bar's maximum is the level reward, and the text shows the stored level plus one. The
        // percent is rounded up, so progress 37 out of 120 gives 30.83, shown as 31%.
        if (GameData.GetInstance().levelUIEnabled)
        {
            gameOverLevelSlider.gameObject.SetActive(true);
            gameOverLevelSlider.minValue = 0;
            gameOverLevelSlider.maxValue = SaveData.GetInstance().GetLevelReward();

            gameOverLevelSlider.value = GameData.GetInstance().levelProgress;
            int complete = (int)Mathf.Ceil((gameOverLevelSlider.value / gameOverLevelSlider.maxValue) * 100);
            gameOverLevelText.text = LocalizationManager.GetInstance.GetText("Level") + "  " + (SaveData.GetInstance().GetCurrentLevel() + 1).ToString() + "     " + complete.ToString() + "% " + LocalizationManager.GetInstance.GetText("Complete");

        }

        // Queries the bonus reward before status becomes GiftReward and the panels are redrawn.
        javaActivity.Call<bool>("isRewardReady", "bonus");
        updateCoinUI();


        status = GameStatus.GiftReward;

        RefreshStatusPanels();
        SaveData.GetInstance().AddGamesNum(1);

        // The handle is kept so that bonusButtonClick can stop this 30-second return and
        // ResetAutoReturnTimer can start a new one.
        autoReturnCoroutine = StartCoroutine(autoReturnToMainMenu(30));

        // Players without the no-ads purchase use a countdown held in GetNewUser. While it is
        // nonzero, each game over lowers it by one and no interstitial is queried. With a value of
        // 2, the third game over is the first to query, and only if playTime is above zero.
        if (!SaveData.GetInstance().HasNoAds())
        {
            if (SaveData.GetInstance().GetNewUser() == 0)
            {
                if (playTime > 0)
                {
                    javaActivity.Call<bool>("isInterstitialReady");
                }
            }else
            {
                SaveData.GetInstance().SetNewUser(SaveData.GetInstance().GetNewUser() - 1);
            }

        }
    }

    /// <summary>
    /// Acts only after ShowGameOverScreen has started a timer. It starts a new 15-second return and
    /// stores its handle in place of the old one.
    /// </summary>
    public void ResetAutoReturnTimer()
    {
        if (autoReturnCoroutine != null)
        {
            autoReturnCoroutine = StartCoroutine(autoReturnToMainMenu(15));
        }
    }
    /// <summary>
    /// After the delay the status is set to Retry and GameScene is loaded again, which starts a
    /// fresh scene.
    /// </summary>
    IEnumerator autoReturnToMainMenu(int time)
    {

        yield return new WaitForSeconds(time);


        status = GameStatus.Retry;
        SceneManager.LoadScene("GameScene");
    }


    /// <summary>
    /// Bonus is recorded as the pending reward type in GameData before the ad is requested. The
    /// auto-return is stopped so the 30-second reload does not fire after this click. The two
    /// strings passed to showReward are the event names for showing the ad and clicking it.
    /// </summary>
    public void bonusButtonClick()
    {
        GameData.GetInstance().rewardType = GameData.RewardType.Bonus;
        StopCoroutine(autoReturnCoroutine);

        javaActivity.Call("sendToRemoteAds", "button_reward_bonus_click");
        javaActivity.Call("showReward", "ad_reward_bonus_show", "ad_reward_bonus_click");
    }

    public void HideBonusPanel()
    {
        bonusPanel.gameObject.SetActive(false);


    }

    public void CollectDoubleBonus()
    {
        // The double bonus pays twice runCoins and then restarts the shorter auto-return timer.
        AddCoins(runCoins * 2);
        bonusPanel.gameObject.SetActive(false);
        StartCoroutine(playOfflineParticle());

        ResetAutoReturnTimer();
    }



    /// <summary>
    /// Each cycle lasts one second: the text grows to 1.2 and turns red, then goes back to the
    /// given scale and white. The routine then starts itself again and waits on that new copy, so
    /// it never ends on its own and each cycle adds one nested coroutine. It runs until this
    /// component's coroutines stop, for example when the scene is loaded again.
    /// </summary>
    IEnumerator shiningNewRecord(Text title, Vector3 scale)
    {

        yield return null;
        title.transform.DOScale(new Vector3(1.2f, 1.2f, 1), 0.5f);
        title.color = Color.red;

        yield return new WaitForSeconds(0.5f);
        title.transform.DOScale(scale, 0.5f);
        title.color = Color.white;

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(shiningNewRecord(title, scale));
    }


    /// <summary>
    /// Switches from the menu to play. It starts ball generation, resets playTime to zero for the
    /// new run, and kills the three menu sequences without completing them, so they stop where they
    /// are.
    /// </summary>
    private void setPlayingUI()
    {
        hideMenuPannelAnimation();
        updateScoreUI();
        if (GameData.GetInstance().levelUIEnabled)
        {
            showLevelUI();
        }
        updateCoinUI();
        StartCoroutine(GenerateBallsStrategy());
        SkinAnimation.Instance.ResetEyeBlinkStartTime();
        playTime = 0;
        skinSequence.Kill(false);
        wheelSequence.Kill(false);
        bodySequence.Kill(false);
    }


    /// <summary>
    /// Each tap moves the tutorial one step on. Step 0 builds the menu and the first hint, steps 1
    /// and 2 swap in the next hint, and from step 3 onward the tutorial is marked complete and the
    /// panels are redrawn for LevelComplete.
    /// </summary>
    private void setTutorialUI()
    {
        if (tapCount == 0)
        {
            showMenuPannelAnimation();
            SwipFinger();
            SwipPlayer();
            ShakeTutorial();
            MergingBallsTutorial();
            UpdateSettingsIcons();
            updateCoinUI();
            TutorialPannel.SetActive(true);
            tutorialTextAnimation1();
        }
        else if (tapCount == 1)
        {
            tutorialTextAnimation2();
        }
        else if (tapCount == 2)
        {
            tutorialTextAnimation3();
        }
        else if (tapCount >= 3)
        {
            status = GameStatus.LevelComplete;
            Destroy(tapTutorialText.gameObject);
            TutorialPannel.SetActive(false);
            SaveData.GetInstance().SetTutorialComplete();
            RefreshStatusPanels();
        }
    }

    /// <summary>
    /// The text pulses between 1 and 1.1 every two seconds, and the finger image slides 120 units
    /// left and back every three seconds. Both loops are endless and are not kept in fields; the
    /// next step destroys the objects they animate.
    /// </summary>
    void tutorialTextAnimation1()
    {
        tutorialMask1.SetActive(true);
        tutorialMask2.SetActive(true);
        fingerTutorialText.gameObject.SetActive(true);
        fingerTutorialImage.gameObject.SetActive(true);

        Sequence s = DOTween.Sequence();
        s.Append(fingerTutorialText.transform.DOScale(1.1f, 1));
        s.Append(fingerTutorialText.transform.DOScale(1, 1));
        s.SetLoops(-1);

        Sequence images = DOTween.Sequence();
        float x = fingerTutorialImage.transform.localPosition.x;
        images.Append(fingerTutorialImage.transform.DOLocalMoveX(x - 120, 1.5f).SetEase(Ease.Linear));
        images.Append(fingerTutorialImage.transform.DOLocalMoveX(x, 1.5f).SetEase(Ease.Linear));
        images.SetLoops(-1);

    }

    /// <summary>
    /// Destroys the first step's text, image and masks before showing the upgrade hint.
    /// </summary>
    void tutorialTextAnimation2()
    {
        Destroy(fingerTutorialText.gameObject);
        Destroy(fingerTutorialImage.gameObject);
        Destroy(tutorialMask1);
        Destroy(tutorialMask2);
        tutorialMask3.SetActive(true);
        upgradeTutorialText.gameObject.SetActive(true);
        upgradeTutorialImage.gameObject.SetActive(true);

        Sequence s = DOTween.Sequence();
        s.Append(upgradeTutorialText.transform.DOScale(1.1f, 1));
        s.Append(upgradeTutorialText.transform.DOScale(1, 1));
        s.SetLoops(-1);

        Sequence images = DOTween.Sequence();
        // The image moves 250 up from its starting y and jumps back there.
        float y = fireTutorial.transform.localPosition.y;
        images.Append(fireTutorial.transform.DOLocalMoveY(y + 250, 0.3f).SetEase(Ease.Linear));
        images.Append(fireTutorial.transform.DOLocalMoveY(y, 0.01f).SetEase(Ease.Linear));
        images.SetLoops(-1);
    }

    /// <summary>
    /// Destroys the second step's objects and shows the final tap hint with the same endless pulse.
    /// </summary>
    void tutorialTextAnimation3()
    {
        Destroy(upgradeTutorialText.gameObject);
        Destroy(upgradeTutorialImage.gameObject);
        Destroy(tutorialMask3);
        tutorialMask4.SetActive(true);
        tapTutorialText.gameObject.SetActive(true);
        Sequence s = DOTween.Sequence();
        s.Append(tapTutorialText.transform.DOScale(1.1f, 1));
        s.Append(tapTutorialText.transform.DOScale(1, 1));
        s.SetLoops(-1);

    }

    /// <summary>
    /// Shows the start menu and stores the isShowRewardDialog answer in GameData.gameAds. While
    /// offline data is pending, offline earnings appear only when that answer is false, and the
    /// daily check-in runs in either case.
    /// </summary>
    private void setStartUI()
    {
        showMenuPannelAnimation();
        SwipFinger();
        SwipPlayer();
        ShakeTutorial();
        MergingBallsTutorial();
        UpdateSettingsIcons();
        updateCoinUI();
        UpdateHalloweenGiftVisibility();
        GameData.GetInstance().gameAds = javaActivity.Call<bool>("isShowRewardDialog");
        if (GameData.GetInstance().offlineDataState)
        {
            if (!GameData.GetInstance().gameAds)
            {
                offlineEaringUI();
            }
            checkIn();
        }
    }


    /// <summary>
    /// Waits until the end of the frame, then hides every object tagged offlinePannel.
    /// FindGameObjectsWithTag returns only active objects, so panels that are already hidden are
    /// skipped.
    /// </summary>
    IEnumerator disactiveOfflinePannel()
    {
        yield return new WaitForEndOfFrame();
        GameObject[] objs = GameObject.FindGameObjectsWithTag("offlinePannel");

        foreach (GameObject obj in objs)
        {
            obj.SetActive(false);
        }

    }

    /// <summary>
    /// Counts a check-in at most once per day number, saves that number and re-checks achievements.
    /// </summary>
    void checkIn()
    {
        DateTime dt = DateTime.Today;
        int lastDay = SaveData.GetInstance().GetLastCheckin();
        // DayOfYear restarts at 1 each January, so any other day number than the last check-in's
        // is a new day.
        if (dt.DayOfYear != lastDay)
        {
            SaveData.GetInstance().AddCheckedNum(1);
            SaveData.GetInstance().SetLastCheckin(dt.DayOfYear);
            checkAchivement();

        }
    }
    /// <summary>
    /// The gift shows only while it has not been collected and the day of the year is from 302 to
    /// 311 inclusive.
    /// </summary>
    public void UpdateHalloweenGiftVisibility()
    {
        if (!SaveData.GetInstance().IsHalloween())
        {
            DateTime dateTime = DateTime.Today;
            int dayOfYear = dateTime.DayOfYear;
            if (dayOfYear >= 302 && dayOfYear < 312)
            {
                HalloweenGift.gameObject.SetActive(true);
            }
            else
            {
                HalloweenGift.gameObject.SetActive(false);
            }
        }
        else
        {
            HalloweenGift.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Saves the gift as collected, so UpdateHalloweenGiftVisibility hides it from now on, then
    /// re-checks achievements.
    /// </summary>
    public void OnHalloweenGiftCollected()
    {
        SaveData.GetInstance().SetHalloween();
        checkAchivement();
        HalloweenGift.gameObject.SetActive(false);
    }




    /// <summary>
    /// Replaces the skin and progress panels with the gift panel. The watch button is disabled when
    /// the panel opens, and the "halloween" reward is queried.
    /// </summary>
    public void showGiftPannel()
    {
        skinPannel.SetActive(false);
        progressPannel.SetActive(false);
        giftPannel.SetActive(true);
        watchButton.interactable = false;

        javaActivity.Call<bool>("isRewardReady", "halloween");

    }

    public void hideGiftPannel()
    {
        giftPannel.SetActive(false);
    }

    /// <summary>
    /// Records Gift as the pending reward type, closes the panel and asks the activity for the
    /// rewarded ad.
    /// </summary>
    public void watchButtonClick()
    {
        GameData.GetInstance().rewardType = GameData.RewardType.Gift;
        giftPannel.SetActive(false);
        javaActivity.Call("sendToRemoteAds", "button_reward_halloween_click");
        javaActivity.Call("showReward", "ad_reward_halloween_show", "ad_reward_halloween_click");
    }

    /// <summary>
    /// The cast applies to the price before the integer division, so a price of 1234.7 becomes 1234
    /// and pays 246 coins.
    /// </summary>
    private void notificationEaringUI()
    {
        notificationPannel.SetActive(true);
        offlineCoinAmount = (int)SaveData.GetInstance().GetPlayerPrice() / 5;
        uniformCoins(notificationCoin, offlineCoinAmount);
    }

    /// <summary>
    /// After paying, this chains into the offline-earnings panel if offline data is still pending.
    /// </summary>
    public void notificationCollect()
    {
        AddCoins(offlineCoinAmount);
        notificationPannel.SetActive(false);
        RefreshStatusPanels();
        if (GameData.GetInstance().offlineDataState)
        {
            offlineEaringUI();
        }
    }

    private void showNotificationEaringUI()
    {
        notificationEaringUI();
    }

    /// <summary>
    /// The pending flag is cleared first, so this runs once for each pending state. Timestamps are
    /// stored as Unix-second strings, and "null" means none is saved. Under five minutes away, only
    /// the timestamp is moved to now and nothing is paid.
    /// </summary>
    private void offlineEaringUI()
    {
        GameData.GetInstance().offlineDataState = false;
        string OffLineDate = SaveData.GetInstance().GetTimeStamp();
        if (OffLineDate != "null")
        {
            float offlineBonus = SaveData.GetInstance().GetOfflineEaring() / 10f;
            string currentDate = SaveData.GetInstance().GetUnixTimeNow();
            int time = int.Parse(currentDate) - int.Parse(OffLineDate);
            if (time >= 5 * 60)
            {


                offlinePannel.SetActive(true);
                if (SaveData.GetInstance().IsNewUser())
                {
                    SaveData.GetInstance().MarkNotNewUser();
                }



                javaActivity.Call<bool>("isRewardReady", "offline");
                // Whole minutes are used, and both factors are truncated. For example, 600 seconds
                // is 10 minutes, so 10 × 2.926 + 1.1247 = 30.38, truncated to 30. An offline
                // earning of 25 gives a bonus of 2.5, truncated to 2, so the payout is 60.
                earnedCoins = (int)((time / 60) * 2.926f + 1.1247f) * (int)offlineBonus;







                // A payout under 50 gets 10 added to it.
                if (earnedCoins < 50)
                {
                    earnedCoins = earnedCoins + 10;
                }

                // The cap is 50 times the rounded-up bonus. With a bonus of 2.5 the cap is 150,
                // and a larger payout is replaced by a random value from 135 up to 149, since
                // Random.Range excludes its integer maximum.
                int offlineMax = (int)Mathf.Ceil(offlineBonus);
                if (earnedCoins > 50 * offlineMax)
                {
                    earnedCoins = UnityEngine.Random.Range(45 * offlineMax, 50 * offlineMax);
                }
                uniformCoins(offlineCoin, earnedCoins);
            }
            else
            {

                string currentTime = SaveData.GetInstance().GetUnixTimeNow();
                SaveData.GetInstance().SetTimeStamp(currentTime);

            }
        }

    }

    /// <summary>
    /// Pays the offline coins and moves the stored timestamp to now, so the next offline period is
    /// measured from this collection. The panel is hidden one frame later by
    /// disactiveOfflinePannel.
    /// </summary>
    public void collectButtonClick()
    {
        AddCoins(earnedCoins);
        string currentTime = SaveData.GetInstance().GetUnixTimeNow();
        SaveData.GetInstance().SetTimeStamp(currentTime);
        RefreshStatusPanels();

        offlineEaringParticle();
        StartCoroutine(disactiveOfflinePannel());
    }


    /// <summary>
    /// Records Offline as the pending reward type and asks for the rewarded ad. Unlike
    /// collectButtonClick, it pays nothing and leaves the timestamp and the panel as they are.
    /// </summary>
    public void doubleCollectButtonClick()
    {
        GameData.GetInstance().rewardType = GameData.RewardType.Offline;

        javaActivity.Call("sendToRemoteAds", "button_reward_offline_click");
        javaActivity.Call("showReward", "ad_reward_offline_show", "ad_reward_offline_click");

    }
}
