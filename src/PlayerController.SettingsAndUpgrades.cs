/*
 * Runs the menu side of the player controller: looping DOTween hint animations for the tutorials,
 * the settings pop-out with its audio and vibration toggles, and the four stat upgrades. A coin
 * purchase raises a stat, deducts its price, stores a new price of 6.191·e^(0.0873·step) rounded
 * up, then refreshes the UI through upgradePrice, updateCoinUI, checkAchivement and
 * UpdateSettingsIcons. In free-upgrade mode an upgrade button instead stores the chosen stat in
 * notificationText and asks the Android activity for a rewarded ad, and ApplyPendingUpgrade grants
 * that stat without charging coins. continueButtonClick, StartBlinking and continuePlay form the
 * revive path: status goes to Continue, the player blinks for about three seconds, then status
 * becomes LevelComplete.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Builds one endless loop, only on the first call, that slides the finger hint 256 local units
    /// left over 1.5 s and back over 1.5 s. The null check stops repeated calls from stacking
    /// loops. fingerX is read once, so the loop keeps returning to where the finger stood when it
    /// was built.
    /// </summary>
    private void SwipFinger()
    {
        if (playerSequence == null)
        {
            playerSequence = DOTween.Sequence();
            var fingerX = finger.transform.localPosition.x;

            playerSequence.Append(
                finger.transform.DOLocalMoveX(
                        fingerX - 256,
                        1.5f
                    )   
                    .SetEase(Ease.Linear)
            );

            playerSequence.Append(
                finger.transform.DOLocalMoveX(
                        fingerX,
                        1.5f
                    )   
                    .SetEase(Ease.Linear)
            );

            playerSequence.SetLoops(-1);
        }
    }

    /// <summary>
    /// Starts three separate endless sequences together, all behind the single skinSequence null
    /// check: the player sways 0.5 units left and back, and each wheel turns 120 degrees and back.
    /// Each half lasts 1.5 s, so all three have a 3 s cycle.
    /// </summary>
    private void SwipPlayer()
    {
        if (skinSequence == null)
        {
            skinSequence = DOTween.Sequence();
            wheelSequence = DOTween.Sequence();
            bodySequence = DOTween.Sequence();

            var playerX = transform.localPosition.x;

            skinSequence.Append(
                transform
                    .DOLocalMoveX(
                        playerX - 0.5f,
                        1.5f
                    )
            ).SetEase(Ease.Linear);

            skinSequence.Append(
                transform
                    .DOLocalMoveX(
                        playerX,
                        1.5f
                    )
            ).SetEase(Ease.Linear);

            // LocalAxisAdd makes each turn relative to the current angle, so +120 followed by -120
            // brings the wheel back to its starting angle at the end of each cycle.
            wheelSequence.Append(
                leftWheel.transform.DORotate(
                    new Vector3(0, 0, 120),
                    1.5f,
                    RotateMode.LocalAxisAdd
                )
            );


            wheelSequence.Append(
                leftWheel.transform.DORotate(
                    new Vector3(0, 0, -120),
                    1.5f,
                    RotateMode.LocalAxisAdd
                )
            );




            bodySequence.Append(
                rightWheel.transform.DORotate(
                    new Vector3(0, 0, 120),
                    1.5f,
                    RotateMode.LocalAxisAdd
                )
            );

            bodySequence.Append(
                rightWheel.transform.DORotate(
                    new Vector3(0, 0, -120),
                    1.5f,
                    RotateMode.LocalAxisAdd
                )
            );



            // A loop count of -1 repeats until the sequence is killed, and these fields hold the
            // references needed to kill them.
            wheelSequence.SetLoops(-1);
            bodySequence.SetLoops(-1);
            skinSequence.SetLoops(-1);
        }
        
    }

    /// <summary>
    /// Non-null once the merge-text pulse has been built, which is how MergingBallsTutorial knows
    /// it is already running.
    /// </summary>
    private Sequence mergingSequence;

    private void MergingBallsTutorial()
    {
        // Guarded like SwipFinger, so a second call does not stack another looping pulse.
        if (mergingSequence == null)
        {
            mergingSequence = DOTween.Sequence();
            // Grows the text to 1.1 scale over 1 s and shrinks it back to 1 over 1 s, a 2 s pulse.
            mergingSequence.Append(swipTutorialText.transform.DOScale(1.1f, 1));
            mergingSequence.Append(swipTutorialText.transform.DOScale(1, 1));
            mergingSequence.SetLoops(-1);
        }
    }

    /// <summary>
    /// Builds a new local sequence on every call and keeps no reference to it, so each call starts
    /// its own endless loop.
    /// </summary>
    private void ShakeTutorial()
    {
        var sequence = DOTween.Sequence();
        // The strength is only on Z, so the element wobbles within the screen plane. In the calls
        // below, vibrato 10, randomness 90 and fadeOut true make each 0.5 s shake die away by its
        // end.
        var shakePower = new Vector3(0, 0, 30);

        sequence.Append(
            tutorial.transform.DOShakeRotation(
                0.5f,
                shakePower,
                10,
                90,
                true
            )
        );

        // Append runs the shakes one after another: first the 30-degree tutorial shake, then each
        // upgrade button in turn with a 20-degree shake and a 1 s delay set on its tween.
        sequence.Append(
            fireSpeedButton.transform.DOShakeRotation(
                0.5f,
                new Vector3(0, 0, 20),
                10,
                90,
                true
            ).SetDelay(1)
        );

        sequence.Append(
            firePowerButton.transform.DOShakeRotation(
                0.5f,
                new Vector3(0, 0, 20),
                10,
                90,
                true
            ).SetDelay(1)
        );

        sequence.Append(
            coinsRateButton.transform.DOShakeRotation(
                0.5f,
                new Vector3(0, 0, 20),
                10,
                90,
                true
            ).SetDelay(1)
        );

        sequence.Append(
            offlineEaringButton.transform.DOShakeRotation(
                0.5f,
                new Vector3(0, 0, 20),
                10,
                90,
                true
            ).SetDelay(1)
        );

        sequence.SetLoops(-1);
    }

    public void settingClick()
    {
        // isSettingOpen is the open state. Each click flips it and runs the matching open or close
        // tween.
        if (!GameData.GetInstance().isSettingOpen)
        {
            GameData.GetInstance().isSettingOpen = true;

            // Open targets sit below the settings button in steps of 1.2 button heights: audio at
            // 1.2, vibrate at 2.4, and the background at 1.2 while it stretches to Y scale 3. For
            // example, a 100-unit-high button on a 1920-pixel screen puts audio 100*1.2*1920/960 =
            // 240 units lower.
            audioButton.transform.DOMoveY(settingButton.transform.position.y - settingButton.GetComponent<RectTransform>().rect.height * 1.2f * Screen.height/960, 0.2f).SetEase(Ease.OutBack);
            vibrateButton.transform.DOMoveY(settingButton.transform.position.y - settingButton.GetComponent<RectTransform>().rect.height * (1.2f + 1.2f) * Screen.height/960, 0.2f).SetEase(Ease.OutBack);
            settingBGButton.transform.DOMoveY(settingButton.transform.position.y - settingButton.GetComponent<RectTransform>().rect.height * 1.2f * Screen.height/960, 0.2f).SetEase(Ease.OutBack);
            settingBGButton.transform.DOScaleY(3, 0.2f).SetEase(Ease.OutBack);
        }
        else
        {
            GameData.GetInstance().isSettingOpen = false;

            // Closing sends all three back to the settings button's Y and returns the background's
            // Y scale to the button's own scale.
            audioButton.transform.DOMoveY(settingButton.transform.position.y, 0.2f).SetEase(Ease.InBack);
            vibrateButton.transform.DOMoveY(settingButton.transform.position.y, 0.2f).SetEase(Ease.InBack);
            settingBGButton.transform.DOMoveY(settingButton.transform.position.y, 0.2f).SetEase(Ease.InBack);
            settingBGButton.transform.DOScaleY(settingButton.transform.localScale.y, 0.2f).SetEase(Ease.InBack);
        }
    }

    public void audioSetting()
    {
        // The saved flag is read before it is flipped, so the mute call and the stored value
        // change together. UpdateSettingsIcons then picks the sprites from the new saved state.
        if(SaveData.GetInstance().IsAudioOn()){
            AudioManager.Instance.Mute();
            SaveData.GetInstance().SetAudio(false);
        }else{
            AudioManager.Instance.Unmute();
            SaveData.GetInstance().SetAudio(true);
        }
        UpdateSettingsIcons();
    }

    public void vibrateSetting()
    {
        // Only the saved flag changes here; no vibration is triggered.
        if(SaveData.GetInstance().IsVibrateOn()){
            SaveData.GetInstance().SetVibrate(false);
        }else{
            SaveData.GetInstance().SetVibrate(true);
        }
        UpdateSettingsIcons();
    }

    /// <summary>
    /// Besides the two toggle sprites, this refreshes the skin progress sliders and the skin
    /// markers and runs CheckRandomUnlock. That is why each upgrade method calls it after a
    /// purchase.
    /// </summary>
    public void UpdateSettingsIcons()
    {
        if(SaveData.GetInstance().IsAudioOn()){
            audioButton.GetComponent<Image>().sprite = audioOn;
        }else{
            audioButton.GetComponent<Image>().sprite = audioOff;
        }
        if(SaveData.GetInstance().IsVibrateOn()){
            vibrateButton.GetComponent<Image>().sprite = vibrateOn;
        }else{
            vibrateButton.GetComponent<Image>().sprite = vibrateOff;
        }

        SkinProgressSlider.value = SaveData.GetInstance().GetLockedSkinNum();
        PlayerSkinProgressSlider.value = SaveData.GetInstance().GetLockedPlayerSkinNum();

        float current = SaveData.GetInstance().GetCurrentCoins();
        float price = SaveData.GetInstance().GetPlayerPrice();
        
        // The player-skin marker shows only while the coins cover the player-skin price, so it can
        // appear or vanish after any purchase.
        if(current >= price) {
            playerSkinInfo.gameObject.SetActive(true);
        } else {
            playerSkinInfo.gameObject.SetActive(false);
        }

        // Hidden first and shown on the first skin index 0 to 14 that is both unlocked and new.
        // The break stops the scan at that skin.
        skinInfo.gameObject.SetActive(false);
        for(var i = 0; i < 15; i++)
        {
            if(SaveData.GetInstance().IsSkinUnlocked(i) && SaveData.GetInstance().IsNewSkin(i))
            {
                skinInfo.gameObject.SetActive(true);
                break;
            }
        }

        CheckRandomUnlock();
    }

    public void upgradeFireSpeed()
    {
        // In free-upgrade mode no coins change here: notificationText records the stat for
        // ApplyPendingUpgrade, rewardType is set to Upgrade, and the activity is asked to log the
        // click and show a rewarded ad.
        if(GameData.GetInstance().isFreeUpgrade) {
            notificationText = "speed";
            GameData.GetInstance().rewardType = GameData.RewardType.Upgrade;

            javaActivity.Call("sendToRemoteAds", new object[1]{"button_reward_upgrade_click"});

            javaActivity.Call("showReward", new object[2]{"ad_reward_upgrade_show", "ad_reward_upgrade_click"});
        }else{
            float goald = SaveData.GetInstance().GetCurrentCoins();
            float cost = SaveData.GetInstance().GetFireSpeedPrice();
            // With too few coins nothing is bought, but the refresh calls below still run.
            if(goald >= cost) {
                AudioManager.Instance.PlayUpgradeAudio();

                float lvl = SaveData.GetInstance().GetFireSpeed();
                lvl += 1;
                SaveData.GetInstance().SetFireSpeed(lvl);

                goald -= cost;
                SaveData.GetInstance().SetCurrentCoins(goald);

                // The price grows by a factor of e^0.0873, about 9.1 percent, per level and is
                // rounded up. At the new level 5, 6.191*e^0.4365 ≈ 9.58, so 10 is stored.
                double nextPrice = 6.191 * System.Math.Exp(0.0873 * lvl);
                SaveData.GetInstance().SetFireSpeedPrice((float)System.Math.Ceiling(nextPrice));
            }

            upgradePrice();
            updateCoinUI();
            checkAchivement();
            UpdateSettingsIcons();
        }
    }

    public void upgradeFirePower()
    {
        if(GameData.GetInstance().isFreeUpgrade) {
            notificationText = "power";
            GameData.GetInstance().rewardType = GameData.RewardType.Upgrade;
			
			javaActivity.Call("sendToRemoteAds", new object[1]{"button_reward_upgrade_click"});
			
            javaActivity.Call("showReward", new object[2]{"ad_reward_upgrade_show", "ad_reward_upgrade_click"});
        }else{
            float goald = SaveData.GetInstance().GetCurrentCoins();
            float cost = SaveData.GetInstance().GetFirePowerPrice();
            if(goald >= cost) {
                AudioManager.Instance.PlayUpgradeAudio();

                float percent = SaveData.GetInstance().GetFirePower();
                // Fire power rises by 10 points per purchase. Dividing by 10 turns it into a step
                // count on the same price curve: at 30, 6.191*e^0.2619 ≈ 8.05, so 9 is stored.
                percent += 10;
                SaveData.GetInstance().SetFirePower(percent);

                goald -= cost;
                SaveData.GetInstance().SetCurrentCoins(goald);

                double nextPrice = 6.191 * System.Math.Exp(0.0873 * percent / 10);
                SaveData.GetInstance().SetFirePowerPrice((float)System.Math.Ceiling(nextPrice));
            }

            upgradePrice();
            updateCoinUI();
            checkAchivement();
            UpdateSettingsIcons();
        }
    }

    public void upgradeCoinsRate()
    {
        if(GameData.GetInstance().isFreeUpgrade) {
            notificationText = "coin";
            GameData.GetInstance().rewardType = GameData.RewardType.Upgrade;
			
			javaActivity.Call("sendToRemoteAds", new object[1]{"button_reward_upgrade_click"});
			
            javaActivity.Call("showReward", new object[2]{"ad_reward_upgrade_show", "ad_reward_upgrade_click"});
        }else{
            float goald = SaveData.GetInstance().GetCurrentCoins();
            float cost = SaveData.GetInstance().GetCoinsRatePrice();
            if(goald >= cost) {
                AudioManager.Instance.PlayUpgradeAudio();

                float percent = SaveData.GetInstance().GetCoinsRate();
                // Same 10-point step and price curve as fire power. At 50, 6.191*e^0.4365 ≈ 9.58
                // is rounded up to 10.
                percent += 10;
                SaveData.GetInstance().SetCoinsRate(percent);

                goald -= cost;
                SaveData.GetInstance().SetCurrentCoins(goald);

                double nextPrice = 6.191 * System.Math.Exp(0.0873 * percent / 10);
                SaveData.GetInstance().SetCoinsRatePrice((float)System.Math.Ceiling(nextPrice));
            }

            upgradePrice();
            updateCoinUI();
            checkAchivement();
            UpdateSettingsIcons();
        }
    }

    public void upgradeOfflineEaring()
    {
        if(GameData.GetInstance().isFreeUpgrade) {
            notificationText = "offline";
            GameData.GetInstance().rewardType = GameData.RewardType.Upgrade;
			
			javaActivity.Call("sendToRemoteAds", new object[1]{"button_reward_upgrade_click"});
			
            javaActivity.Call("showReward", new object[2]{"ad_reward_upgrade_show", "ad_reward_upgrade_click"});
        }else{
            float goald = SaveData.GetInstance().GetCurrentCoins();
            float cost = SaveData.GetInstance().GetOfflineEaringPrice();
            if(goald >= cost) {
                AudioManager.Instance.PlayUpgradeAudio();

                float percent = SaveData.GetInstance().GetOfflineEaring();
                // Same rule again. At 100, 6.191*e^0.873 ≈ 14.82, so 15 is stored.
                percent += 10;
                SaveData.GetInstance().SetOfflineEaring(percent);

                goald -= cost;
                SaveData.GetInstance().SetCurrentCoins(goald);

                double nextPrice = 6.191 * System.Math.Exp(0.0873 * percent / 10);
                SaveData.GetInstance().SetOfflineEaringPrice((float)System.Math.Ceiling(nextPrice));
            }

            upgradePrice();
            updateCoinUI();
            checkAchivement();
            UpdateSettingsIcons();
        }
    }

    /// <summary>
    /// Grants the stat named by notificationText with the same increments and price formulas as the
    /// four paid paths, so a change to either must be copied to the other. No coins are charged, no
    /// upgrade sound plays and updateCoinUI is not called. A notificationText matching none of the
    /// four names changes no stat, but the labels are still refreshed.
    /// </summary>
    public void ApplyPendingUpgrade()
    {   
        if (notificationText == "speed") {
            var lvl = SaveData.GetInstance().GetFireSpeed();
            lvl += 1;
            SaveData.GetInstance().SetFireSpeed(lvl);

            var cost = 6.191 * System.Math.Exp(0.0873 * lvl);
            SaveData.GetInstance().SetFireSpeedPrice((float)System.Math.Ceiling(cost));
        } else if (notificationText == "power") {
            var power = SaveData.GetInstance().GetFirePower();
            power += 10;
            SaveData.GetInstance().SetFirePower(power);

            var cost = 6.191 * System.Math.Exp(0.0873 * power / 10);
            SaveData.GetInstance().SetFirePowerPrice((float)System.Math.Ceiling(cost));
        } else if (notificationText == "coin") {
            var percent = SaveData.GetInstance().GetCoinsRate();
            percent += 10;
            SaveData.GetInstance().SetCoinsRate(percent);

            var cost = 6.191 * System.Math.Exp(0.0873 * percent / 10);
            SaveData.GetInstance().SetCoinsRatePrice((float)System.Math.Ceiling(cost));
        } else if (notificationText == "offline") {
            var percent = SaveData.GetInstance().GetOfflineEaring();
            percent += 10;
            SaveData.GetInstance().SetOfflineEaring(percent);

            var cost = 6.191 * System.Math.Exp(0.0873 * percent / 10);
            SaveData.GetInstance().SetOfflineEaringPrice((float)System.Math.Ceiling(cost));
        }
        
        upgradePrice();
        checkAchivement();
        UpdateSettingsIcons();
    }

    public void HideContinueButton()
    {
        // The stored Coroutine handle is passed in, so only that countdown stops, and the continue
        // button is hidden.
        StopCoroutine(counterCoroutine);
        continuButton.gameObject.SetActive(false);
        GameData.GetInstance().androidBridge = true;
    }

    public void continueButtonClick()
    {
        // The status is set before the ad is requested. Play only returns to LevelComplete
        // after the blink in continuePlay.
        status = GameStatus.Continue;
        // The Continue reward type marks the pending ad as a revive, in contrast to the Upgrade
        // type set by the upgrade buttons.
        GameData.GetInstance().rewardType = GameData.RewardType.Continue;

        javaActivity.Call("sendToRemoteAds", new object[1]{"button_reward_continue_click"});

        javaActivity.Call("showReward", new object[2]{"ad_reward_continue_show", "ad_reward_continue_click"});
    }

    public void StartBlinking() {
        // RefreshStatusPanels runs before the flag is set, so continuePlay never blinks before the
        // continue setup is done.
        RefreshStatusPanels();
        isBlinking = true;
    }

    /// <summary>
    /// One step of the revive blink, advanced by Time.deltaTime on each call. It does nothing until
    /// StartBlinking sets isBlinking.
    /// </summary>
    private void continuePlay() {
        if(isBlinking) {
            // Blink schedule: every 0.2 s of the 3 s window the sprites flip once, and blinkCount
            // counts the flips. Flip n fires once blinkTime reaches 0.2*n, so 3.0 / 0.2 gives
            // about 15 flips.
            if(blinkTime >= 0.2*blinkCount && blinkTime < 3.0f) {
                // Even counts hide the sprites and odd counts show them, so the first flip makes
                // the player vanish. At most one flip happens per call, so after a frame longer
                // than 0.2 s the flips fall behind and catch up on later calls.
                if(blinkCount%2 == 0){
                    playerBody.GetComponent<SpriteRenderer>().color = Color.clear;
                    leftWheel.GetComponent<SpriteRenderer>().color = Color.clear;
                    rightWheel.GetComponent<SpriteRenderer>().color = Color.clear;    
                }else{
                    playerBody.GetComponent<SpriteRenderer>().color = Color.white;
                    leftWheel.GetComponent<SpriteRenderer>().color = Color.white;
                    rightWheel.GetComponent<SpriteRenderer>().color = Color.white;
                }
                blinkCount = blinkCount + 1;
            }

            blinkTime = blinkTime + Time.deltaTime;
            // After 3 s the sprites are forced visible, whatever the last flip left. The timers
            // are reset so the next revive starts from zero.
            if (blinkTime >= 3.0f) {
                playerBody.GetComponent<SpriteRenderer>().color = Color.white;
                leftWheel.GetComponent<SpriteRenderer>().color = Color.white;
                rightWheel.GetComponent<SpriteRenderer>().color = Color.white;

                isBlinking = false;
                status = GameStatus.LevelComplete;
                blinkTime = 0;
                blinkCount = 0;
            }
        }
    }

    /// <summary>
    /// Divides by 1000 until the value, rounded to two decimals, is under 1000, and counts the
    /// divisions to pick the suffix. Rounding in the test matters: 999.996 reads as 1000.00, so it
    /// is divided once and shown as 1.00K. With no division the value is printed without the
    /// two-decimal format.
    /// </summary>
    private void uniformCoins(Text textObj, float current) {
        int count = 0;
        while(float.Parse(current.ToString("f2")) >= 1000)
        {
            current = current/1000;
            count +=1;
        }

        if (count == 0) {
            textObj.text = current.ToString();
        } else if(count == 1){
            textObj.text = current.ToString("f2")+"K";
        } else if(count == 2){
            textObj.text = current.ToString("f2")+"M";
        }else if(count == 3){
            textObj.text = current.ToString("f2")+"KM";    
        }else if(count == 4){
            textObj.text = current.ToString("f2")+"MM";    
        }else if(count >= 5){
            textObj.text = "INF";    
        }
    }

    /// <summary>
    /// Rewrites the four stat labels from the saved values, copies the best score into four score
    /// labels and, in menu mode, fills the menu's best and level texts. It then passes "false" to
    /// rewardUpgradeCalledBack and asks the Android activity isRewardReady for "upgrade".
    /// </summary>
    public void upgradePrice()
    {
        // Fire speed is shown as a count with a localized unit; the other three are shown as
        // percentages.
        fireSpeedValue.text = SaveData.GetInstance().GetFireSpeed().ToString() + " " + LocalizationManager.GetInstance.GetText("FireSpeedUnit");
        firePowerValue.text = SaveData.GetInstance().GetFirePower().ToString() + "%";
        coinsRateValue.text = SaveData.GetInstance().GetCoinsRate().ToString() + "%";
        offlineEaringValue.text = SaveData.GetInstance().GetOfflineEaring().ToString() + "%";

        bestScoreOrange.text = SaveData.GetInstance().GetBestScore().ToString();
        besScorePurple.text = SaveData.GetInstance().GetBestScore().ToString();
        bestScoreBlue.text = SaveData.GetInstance().GetBestScore().ToString();
        bestScoreYellow.text = SaveData.GetInstance().GetBestScore().ToString();

        if(GameData.GetInstance().isMenu) {
            menuBest1.GetComponentInChildren<Text>().text = SaveData.GetInstance().GetBestScore().ToString();
            menuLevel1.text = LocalizationManager.GetInstance.GetText("Level") + "  " + SaveData.GetInstance().GetCurrentLevel().ToString();
        }

        rewardUpgradeCalledBack("false");
        javaActivity.Call<bool>("isRewardReady", new object[1] { "upgrade" });
    }
}
