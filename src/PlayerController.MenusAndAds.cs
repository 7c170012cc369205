/*
 * Drives the menu, skin and ad-related UI for PlayerController: it fills the skin progress panel
 * from saved counters, moves and pulses the skin selection frame, and tweens the menu panels in
 * and out with DOTween. The ad handlers take either a success/failure call or a string readiness
 * flag, and most of them branch on GameData.rewardType, so that value decides what each result
 * does. State is shared through the GameData and SaveData singletons and through the coroutine
 * handles levelSwapRoutine, counterCoroutine and autoReturnCoroutine, which are started in one
 * method and stopped in another. Developer helpers at the end add coins, clear PlayerPrefs, unlock
 * skins and show or hide the developer panel.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Fills and opens the progress panel for skin index tag. The picture is the skin sprite when
    /// that skin is unlocked and lockedSprite otherwise, and each known tag sets a title key, a
    /// slider range and the saved counter that measures progress. Tags 0 to 15 have branches, and
    /// any other value shows a placeholder with 0/0.
    /// </summary>
    private void showProgressPannel(int tag)
    {
        // The got button is hidden and the ok button centred on every call, so a previous tag-15
        // layout does not carry over; only the locked tag-15 branch moves them again.
        progressPannel.SetActive(true);
        gotButton.gameObject.SetActive(false);
        // Screen.width / 2 is integer division, e.g. 1080 gives 540 and 1081 also gives 540.
        okButton.transform.position = new Vector3(Screen.width / 2, okButton.transform.position.y, okButton.transform.position.z);
        if (SaveData.GetInstance().IsSkinUnlocked(tag))
        {
            progressImage.sprite = skinSprites[tag];
        }
        else
        {
            progressImage.sprite = lockedSprite;
        }
        // Each branch builds the text from progressSlider.value after assigning it, and a Unity
        // Slider clamps its value into its range, so the text shows the clamped figure: 30 games
        // played against tag 1 reads 5/5.
        if (tag == 0)
        {
            // Tag 0 always shows as complete, 1/1, without reading any saved counter.
            progressTitle.text = LocalizationManager.GetInstance.GetText("InstallGame");
            progressSlider.maxValue = 1;
            progressSlider.minValue = 0;
            progressSlider.value = 1;
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 1)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Play5Games");
            progressSlider.maxValue = 5;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetGamesNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 2)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Play25Games");
            progressSlider.maxValue = 25;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetGamesNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 3)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Get1000Scores");
            progressSlider.maxValue = 1000;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetBestScore();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 4)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("UpGradeFireSpeedTo50");
            progressSlider.maxValue = 50;
            progressSlider.minValue = 1;
            progressSlider.value = SaveData.GetInstance().GetFireSpeed();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 5)
        {
            // The minimum here is 10, so the fill is measured from 10: a fire power of 155 fills
            // (155 − 10) / (300 − 10), half the bar, while the text reads 155/300.
            progressTitle.text = LocalizationManager.GetInstance.GetText("UpgradeFirePowerTo300");
            progressSlider.maxValue = 300;
            progressSlider.minValue = 10;
            progressSlider.value = SaveData.GetInstance().GetFirePower();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 6)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Blast1000Balls");
            progressSlider.maxValue = 1000;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetBlastBallNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 7)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("UpgradeCoinTo500");
            progressSlider.maxValue = 500;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetCoinsRate();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 8)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Blast10000Balls");
            progressSlider.maxValue = 10000;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetBlastBallNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 9)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Get25000Scores");
            progressSlider.maxValue = 25000;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetBestScore();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 10)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Get50000Scores");
            progressSlider.maxValue = 50000;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetBestScore();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 11)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Play100Games");
            progressSlider.maxValue = 100;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetGamesNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 12)
        {
            // Tags 12 to 14 read the same checked-days counter and differ only in target: 2, 3 or
            // 7.
            progressTitle.text = LocalizationManager.GetInstance.GetText("Checked2Days");
            progressSlider.maxValue = 2;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetCheckedNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 13)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Checked3Days");
            progressSlider.maxValue = 3;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetCheckedNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 14)
        {
            progressTitle.text = LocalizationManager.GetInstance.GetText("Checked7Days");
            progressSlider.maxValue = 7;
            progressSlider.minValue = 0;
            progressSlider.value = SaveData.GetInstance().GetCheckedNum();
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else if (tag == 15)
        {
            // The title for tag 15 is a literal, not a localized key, and progress comes from the
            // unlock state of skin 15 itself rather than from a counter.
            progressTitle.text = "Watch Ads";
            progressSlider.maxValue = 1;
            progressSlider.minValue = 0;
            if (SaveData.GetInstance().IsSkinUnlocked(15))
            {
                progressSlider.value = 1;
            }
            else
            {
                // While skin 15 is locked, the got button is shown and both buttons sit 10% of the
                // screen width either side of centre, e.g. on a 1080-wide screen got is at 648 and
                // ok at 432.
                gotButton.gameObject.SetActive(true);
                gotButton.transform.position = new Vector3(Screen.width / 2 + Screen.width * 0.1f, gotButton.transform.position.y, gotButton.transform.position.z);
                okButton.transform.position = new Vector3(Screen.width / 2 - Screen.width * 0.1f, okButton.transform.position.y, okButton.transform.position.z);
                progressSlider.value = 0;
            }
            progressText.text = progressSlider.value.ToString() + "/" + progressSlider.maxValue.ToString();
        }
        else
        {
            // Fallback for every tag without a branch, including negative values.
            progressTitle.text = "Comming soon...";
            progressSlider.maxValue = 0;
            progressSlider.minValue = 0;
            progressSlider.value = 0;
            progressText.text = 0.ToString() + "/" + 0.ToString();
        }
    }
    //当前索引（最小为0:炮弹，最大为添加的炮弹总数量减一）
    public void skinSelect(int tag)
   {
       //如果点击的是当前
       if (SaveData.GetInstance().GetSkin() == tag)
       {
           // Tapping the current skin and tapping a locked skin both open the same progress panel.
           showProgressPannel(tag);
       }
       //如果点击的不是当前，并且已经拥有
       else if(SaveData.GetInstance().IsSkinUnlocked(tag))
       {
           // An owned skin other than the current one moves the selection frame onto it and
           // changes the background; the progress panel stays closed.
           MoveSelectEdgeTo(tag);
           changeSkinBackground(tag);
       } //如果点击的不是当前，并且没有拥有
       else
       {
           showProgressPannel(tag);
       }
   }
   //移动选择框到当前皮肤
    public void MoveSelectEdgeTo(int tag)
   {
       // Copies the world position of skins[tag], so tag must be a valid index into skins.
       selectEdge.transform.position = skins[tag].transform.position;
   }
   //闪烁
   public void PulseSelectEdge2()
   {
       // The scale is captured before the tweens start, so the second step returns to the size the
       // frame had on entry, e.g. 1 → 1.05 → 1 over 0.6 s.
       Vector3 scale = selectEdge.transform.localScale;
       Sequence pulseSequence = DOTween.Sequence();
       pulseSequence.Append(selectEdge.transform.DOScale(new Vector3(1.05f, 1.05f, 1f), 0.3f));
       pulseSequence.Append(selectEdge.transform.DOScale(scale, 0.3f));
       // -1 loops forever, and the sequence is not kept, so each call starts another independent
       // pulse on the same transform.
       pulseSequence.SetLoops(-1);
   }
   //展示菜单主界面
    private void showMenuPannelAnimation()
   {
       // The same flag picks the logo sprite here and decides below whether the level swap
       // runs.
       if (GameData.GetInstance().thealthProdect)
       {
           topMenuLogo.GetComponent<Image>().sprite = TitleSprites[1];
       }
       else
       {
           topMenuLogo.GetComponent<Image>().sprite = TitleSprites[0];
       }
       topMenuLogo.SetActive(true);
       // All three panels tween for 0.1 s: the bottom and tutorial panels to the horizontal
       // centre, the top panel to the top edge of the screen, the last two with an OutBack
       // overshoot.
       menuBottonPannel.transform.DOMove(new Vector3(Screen.width / 2, menuBottonPannel.transform.position.y, 0), 0.1f);
       menuTopPannel.transform.DOMove(new Vector3(menuTopPannel.transform.position.x, Screen.height, 0), 0.1f).SetEase(Ease.OutBack);
       menuTutorialPannel.transform.DOMove(new Vector3(Screen.width / 2, menuTutorialPannel.transform.position.y, 0), 0.1f).SetEase(Ease.OutBack);
       if (GameData.GetInstance().thealthProdect)
       {
           // levelSwapRoutine is only assigned when the flag is set. The hide path stops it under the
           // same flag, so the flag must not change between show and hide.
           levelSwapRoutine = StartCoroutine(levelShinning());
       }
   }
   //隐藏菜单主界面
   private void hideMenuPannelAnimation()
    {
        if (GameData.GetInstance().thealthProdect)
        {
            StopCoroutine(levelSwapRoutine);
        }
        // The off-screen target is 1.5 panel widths left of the screen, e.g. a 400-wide panel ends
        // at x = -600.
        menuBottonPannel.transform.DOMove(new Vector3(-menuBottonPannel.GetComponent<RectTransform>().rect.width * 1.5f, menuBottonPannel.transform.position.y, 0), 0.1f);
        // settingClick is called only while isSettingOpen is set, so an open settings view gets
        // its click handler run as the menu leaves.
        if (GameData.GetInstance().isSettingOpen)
        {
            settingClick();
        }
        // The top panel waits 0.2 s, then moves above the screen by twice its height, e.g. 1920 +
        // 2 × 300 = 2520 on a 1920-high screen.
        menuTopPannel.transform.DOMove(new Vector3(menuTopPannel.transform.position.x, Screen.height + menuTopPannel.GetComponent<RectTransform>().rect.height * 2, 0), 0.1f).SetEase(Ease.InBack).SetDelay(0.2f);
        menuTutorialPannel.transform.DOMove(new Vector3(Screen.width + menuTutorialPannel.GetComponent<RectTransform>().rect.width * 1.5f, menuTutorialPannel.transform.position.y, 0), 0.1f).SetEase(Ease.InBack);
    }
    //进入菜单下页
    private void showMenuBottomPannelAnimation()
   {
       // Swaps the logo for the level-complete banner and refreshes the upgrade prices through
       // upgradePrice before the panel slides in.
       topMenuLogo.SetActive(false);
       levelSuccess.SetActive(true);
       upgradePrice();
       // Builds e.g. "Level  7  Complete" from two localized words around the saved current level,
       // with two spaces on each side.
       levelSuccessText.text = LocalizationManager.GetInstance.GetText("Level") + "  " + SaveData.GetInstance().GetCurrentLevel().ToString() + "  " + LocalizationManager.GetInstance.GetText("Complete");
       menuBottonPannel.transform.DOMove(new Vector3(Screen.width / 2, menuBottonPannel.transform.position.y, 0), 0.1f);
   }
   //隐藏菜单下页
   private void hideMenuBottomPannelAnimation()
   {
       levelSuccess.SetActive(false);
       // Same off-screen target as in hideMenuPannelAnimation, 1.5 panel widths left of the
       // screen.
       menuBottonPannel.transform.DOMove(new Vector3(-menuBottonPannel.GetComponent<RectTransform>().rect.width * 1.5f, menuBottonPannel.transform.position.y, 0), 0.1f);
   }
   /// <summary>
   /// Swaps the best-score and level displays every 2 s, then starts the next cycle and keeps its
   /// handle in levelSwapRoutine, so that hideMenuPannelAnimation stops the cycle that is running.
   /// </summary>
   IEnumerator levelShinning()
   {
       // One full swap takes 4 s: the best score is hidden and the level shown after 2 s, then
       // restored 2 s later.
       yield return new WaitForSeconds(2);
       menuBest1.SetActive(false);
       menuLevel1.gameObject.SetActive(true);
       yield return new WaitForSeconds(2);
       menuBest1.SetActive(true);
       menuLevel1.gameObject.SetActive(false);
       levelSwapRoutine = StartCoroutine(levelShinning());
   }
   //广告成功后的回调
   private void rewardSuccess()
   {
       // Dispatches on GameData.rewardType; a value outside these five branches does nothing.
       if (GameData.GetInstance().rewardType == GameData.RewardType.Continue)
       {
           StartBlinking();
       }
       else if (GameData.GetInstance().rewardType == GameData.RewardType.Upgrade)
       {
           ApplyPendingUpgrade();
       }
       else if (GameData.GetInstance().rewardType == GameData.RewardType.Offline)
       {
           CollectOfflineEarnings();
       }
       else if (GameData.GetInstance().rewardType == GameData.RewardType.Bonus)
       {
           CollectDoubleBonus();
       }
       else if (GameData.GetInstance().rewardType == GameData.RewardType.Gift)
       {
           OnHalloweenGiftCollected();
       }
   }
   //广告失败调用
   private void rewardFail()
   {
       // A failed continue goes to game over. Offline has no failure branch, so nothing happens
       // in that case.
       if (GameData.GetInstance().rewardType == GameData.RewardType.Continue)
       {
           ShowGameOverScreen();
       }
       else if (GameData.GetInstance().rewardType == GameData.RewardType.Upgrade)
       {
           // A failed upgrade ad runs upgradePrice again, while Bonus and Gift only close their
           // panels.
           upgradePrice();
       }
       else if (GameData.GetInstance().rewardType == GameData.RewardType.Bonus)
       {
           HideBonusPanel();
       }
       else if (GameData.GetInstance().rewardType == GameData.RewardType.Gift)
       {
           hideGiftPannel();
       }
   }
   /// <summary>
   /// Only raises GameData.isOpenAds; InterstitialCalledBack calls it just before the interstitial
   /// is requested.
   /// </summary>
   private void setAdsOpened()
    {
        GameData.GetInstance().isOpenAds = true;
    }
    /// <summary>
    /// Acts only when the pending reward is a continue, then delegates to HideContinueButton.
    /// </summary>
    private void hideContinueButton()
    {
        if (GameData.GetInstance().rewardType == GameData.RewardType.Continue)
        {
            HideContinueButton();
        }
    }
    /// <summary>
    /// Stores the current Unix time, in the string form SaveData returns, as the saved time stamp.
    /// </summary>
    private void AndroidQuitOkButton()
    {
        string timeStamp = SaveData.GetInstance().GetUnixTimeNow();
        SaveData.GetInstance().SetTimeStamp(timeStamp);
    }
    /// <summary>
    /// Sets GameData.holded once; later calls find it already set and change nothing.
    /// </summary>
    private void AndroidBackButton()
    {
        if (!GameData.GetInstance().holded)
        {
            GameData.GetInstance().holded = true;
        }
    }
    private void checkIsNoAds()
    {
        if (!SaveData.GetInstance().HasNoAds() && javaActivity != null)
        {
        }
    }
    /// <summary>
    /// Readiness flags arrive as strings: only exactly "true" or "True" count as ready, and any
    /// other value, such as "TRUE" or null, disables the watch button.
    /// </summary>
    private void rewardSkinGiftCalledBack(string isReady)
    {
        if (isReady == "true" || isReady == "True")
        {
            watchButton.interactable = true;
        }
        else
        {
            watchButton.interactable = false;
        }
    }
    /// <summary>
    /// Same string test as rewardSkinGiftCalledBack, here gating the offline double button.
    /// </summary>
    private void rewardOfflineCalledBack(string isReady)
    {
        if (isReady == "true" || isReady == "True")
        {
            offlineDoubleButton.interactable = true;
        }
        else
        {
            offlineDoubleButton.interactable = false;
        }
    }
    /// <summary>
    /// A ready continue ad starts the countdown and keeps its handle in counterCoroutine; an
    /// unavailable ad goes straight to the game-over screen.
    /// </summary>
    private void rewardContinueCalledBack(string isReady)
    {
        if (isReady == "true" || isReady == "True")
        {
            counterCoroutine = StartCoroutine(continueButtonCounter());
        }
        else
        {
            ShowGameOverScreen();
        }
    }
    private void rewardBonusCalledBack(string isReady)
    {
        if (isReady == "true" || isReady == "True")
        {
            // With runCoins 0 there is nothing to double, so the panel stays hidden even when
            // the ad is ready. Otherwise the offer is runCoins * 2, e.g. 3 shows 6.
            if (runCoins != 0)
            {
                bonusPanel.gameObject.SetActive(true);
                uniformCoins(bonusCoinsText, runCoins * 2);
            }
            else
            {
                bonusPanel.gameObject.SetActive(false);
            }
        }
        else
        {
            bonusPanel.gameObject.SetActive(false);
        }
    }
    private void rewardUpgradeCalledBack(string isReady)
    {
        // Random.Range with int bounds excludes the upper bound, so percent is 0 to 99 and
        // freeUpgradePercent works as a chance in percent: 30 makes 30 of the 100 values free. The
        // roll is made even when the ad is not ready, and is then unused.
        int percent = UnityEngine.Random.Range(0, 100);
        if (isReady == "true" || isReady == "True")
        {
            if (percent < GameData.GetInstance().freeUpgradePercent)
            {
                // Free mode: isFreeUpgrade is set, and all four buttons show "Free" with the video
                // icon and are enabled whatever the coin count.
                GameData.GetInstance().isFreeUpgrade = true;
                fireSpeedPrice.text = "Free";
                firePowerPrice.text = "Free";
                coinsRatePrice.text = "Free";
                offlineEaringPrice.text = "Free";
                fireSpeedButton.GetComponentInChildren<RawImage>().texture = watchVideo;
                firePowerButton.GetComponentInChildren<RawImage>().texture = watchVideo;
                coinsRateButton.GetComponentInChildren<RawImage>().texture = watchVideo;
                offlineEaringButton.GetComponentInChildren<RawImage>().texture = watchVideo;
                fireSpeedButton.interactable = true;
                firePowerButton.interactable = true;
                coinsRateButton.interactable = true;
                offlineEaringButton.interactable = true;
            }
            else
            {
                GameData.GetInstance().isFreeUpgrade = false;
                // Priced mode: each button shows its cost with the coin icon and is enabled only
                // when current coins reach that cost, with equality enough, e.g. 150 coins against
                // a cost of 150 enables it, 149 does not.
                float currentCoins = SaveData.GetInstance().GetCurrentCoins();
                float fireSpeedCost = SaveData.GetInstance().GetFireSpeedPrice();
                float firePowerCost = SaveData.GetInstance().GetFirePowerPrice();
                float offlineEaringCost = SaveData.GetInstance().GetOfflineEaringPrice();
                float coinsRateCost = SaveData.GetInstance().GetCoinsRatePrice();
                uniformCoins(fireSpeedPrice, fireSpeedCost);
                uniformCoins(firePowerPrice, firePowerCost);
                uniformCoins(coinsRatePrice, coinsRateCost);
                uniformCoins(offlineEaringPrice, offlineEaringCost);
                fireSpeedButton.GetComponentInChildren<RawImage>().texture = coinImage;
                firePowerButton.GetComponentInChildren<RawImage>().texture = coinImage;
                coinsRateButton.GetComponentInChildren<RawImage>().texture = coinImage;
                offlineEaringButton.GetComponentInChildren<RawImage>().texture = coinImage;
                if (currentCoins >= fireSpeedCost)
                {
                    fireSpeedButton.interactable = true;
                }
                else
                {
                    fireSpeedButton.interactable = false;
                }
                if (currentCoins >= firePowerCost)
                {
                    firePowerButton.interactable = true;
                }
                else
                {
                    firePowerButton.interactable = false;
                }
                if (currentCoins >= coinsRateCost)
                {
                    coinsRateButton.interactable = true;
                }
                else
                {
                    coinsRateButton.interactable = false;
                }
                if (currentCoins >= offlineEaringCost)
                {
                    offlineEaringButton.interactable = true;
                }
                else
                {
                    offlineEaringButton.interactable = false;
                }
            }
        }
        else
        {
            // The same priced layout as the branch above, used when no ad is ready, so
            // isFreeUpgrade is cleared here as well.
            GameData.GetInstance().isFreeUpgrade = false;
            float currentCoins = SaveData.GetInstance().GetCurrentCoins();
            float fireSpeedCost = SaveData.GetInstance().GetFireSpeedPrice();
            float firePowerCost = SaveData.GetInstance().GetFirePowerPrice();
            float offlineEaringCost = SaveData.GetInstance().GetOfflineEaringPrice();
            float coinsRateCost = SaveData.GetInstance().GetCoinsRatePrice();
            uniformCoins(fireSpeedPrice, fireSpeedCost);
            uniformCoins(firePowerPrice, firePowerCost);
            uniformCoins(coinsRatePrice, coinsRateCost);
            uniformCoins(offlineEaringPrice, offlineEaringCost);
            fireSpeedButton.GetComponentInChildren<RawImage>().texture = coinImage;
            firePowerButton.GetComponentInChildren<RawImage>().texture = coinImage;
            coinsRateButton.GetComponentInChildren<RawImage>().texture = coinImage;
            offlineEaringButton.GetComponentInChildren<RawImage>().texture = coinImage;
            if (currentCoins >= fireSpeedCost)
            {
                fireSpeedButton.interactable = true;
            }
            else
            {
                fireSpeedButton.interactable = false;
            }
            if (currentCoins >= firePowerCost)
            {
                firePowerButton.interactable = true;
            }
            else
            {
                firePowerButton.interactable = false;
            }
            if (currentCoins >= coinsRateCost)
            {
                coinsRateButton.interactable = true;
            }
            else
            {
                coinsRateButton.interactable = false;
            }
            if (currentCoins >= offlineEaringCost)
            {
                offlineEaringButton.interactable = true;
            }
            else
            {
                offlineEaringButton.interactable = false;
            }
        }
    }
    private void InterstitialCalledBack(string isReady)
    {
        if (isReady == "true" || isReady == "True")
        {
            // The auto-return timer is stopped before the interstitial opens.
            StopCoroutine(autoReturnCoroutine);
            setAdsOpened();
            // Calls showInterstitial on javaActivity, the Android Java object, and only after a
            // ready flag.
            javaActivity.Call("showInterstitial");
        }
    }
    private void InterstitialCloseCalledBack()
    {
        // The auto-return timer is restarted on close only in the GiftReward state; in other
        // states this callback leaves it alone.
        if (status == GameStatus.GiftReward)
        {
            ResetAutoReturnTimer();
        }
    }
    /// <summary>
    /// Screen states held in status; InterstitialCloseCalledBack checks for GiftReward.
    /// </summary>
    public enum GameStatus
    {
        Tutorial,
        Retry,
        Continue,
        LevelComplete,
        GiftReward,
        BonusReward,
        UpgradeReward,
        OfflineReward
    }
    //测试方法-添加大量金币
    public void TestAddCoins()
    {
        // Adds 1000 coins, then refreshes the unlock button state and the coin display so the new
        // total shows at once.
        AddCoins(1000f);
        UpdateUnlockButtonState();
        updateCoinUI();
    }
    //清除数据
    public void TestDeleteAllData()
    {
        // Removes all PlayerPrefs keys and values.
        PlayerPrefs.DeleteAll();
    }
    //解锁所有
    public void TestUnLockALL()
    {
        // Starts at 1, leaving skin 0 out, e.g. with 16 materials it covers skins 1 to 15.
        for (int i = 1; i < skinMaterials.Length; i++)
        {
            // Skins that are already unlocked are skipped, so AddLockedSkinNum is raised once per
            // newly unlocked skin.
            if (!SaveData.GetInstance().IsSkinUnlocked(i))
            {
                SaveData.GetInstance().UnlockSkin(i);
                SaveData.GetInstance().AddLockedSkinNum(1);
            }
        }
    }
    //即时关闭开发者模式
    public void TestCloseDevMode()
    {
        // Hides the developer panel; devMode shows it again.
        devPannel.SetActive(false);
    }
    //打开开发者模式
    public void devMode()
    {
        devPannel.SetActive(true);
    }
}
