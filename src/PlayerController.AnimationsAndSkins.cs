/*
 * Drives the player's look and feel with DOTween and coroutines: body bob and wheel spin, coin
 * pickup effects, camera shake, drifting background clouds, and the two skin pickers (player
 * vehicle and background). Coin pickups chain GotCoinAnmation into CoinValueAnimation and
 * CoinTextAnmation. A coin left uncollected is handled by coinShake. Skin choices are written to
 * the SaveData singleton, and changePlayerSkin, changeSkinBackground and updateSkinBackground read
 * them back to swap sprites, materials, clouds, particles and text colours. Unlocking a player
 * skin spends coins and doubles the stored price for the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public partial class PlayerController : MonoBehaviour {

    private void FireBodyAnimationStart()
    {
        // The sequence is kept in fireBodySequence so FireBodyAnimationStop can pause it later;
        // each call replaces the reference with a new sequence.
        fireBodySequence = DOTween.Sequence();

        // The body dips 0.1 units below its resting height and returns, 0.16 s in all;
        // playerStartY must already hold the resting Y.
        fireBodySequence.Append(playerBody.transform.DOMoveY(playerStartY - 0.1f, 0.08f));
        fireBodySequence.Append(playerBody.transform.DOMoveY(playerStartY, 0.08f));
    }

    private void FireBodyAnimationStop()
    {
        // Killing the body's tweens first stops any in-flight move, then the stored sequence is
        // paused rather than killed.
        playerBody.transform.DOKill();
        fireBodySequence.Pause();
    }

    private void WheelAnimation(int tag)
    {
        // Tag 0 turns both wheels 7 degrees clockwise, tag 1 turns them counter-clockwise, and any
        // other tag leaves them still; each turn lasts a tenth of playerMoveDuration and adds to
        // the current local rotation.
        if (tag == 0)
        {
            leftWheel.transform.DORotate(new Vector3(0, 0, -7), playerMoveDuration / 10f, RotateMode.LocalAxisAdd);
            rightWheel.transform.DORotate(new Vector3(0, 0, -7), playerMoveDuration / 10f, RotateMode.LocalAxisAdd);
        }
        else if (tag == 1)
        {
            leftWheel.transform.DORotate(new Vector3(0, 0, 7), playerMoveDuration / 10f, RotateMode.LocalAxisAdd);
            rightWheel.transform.DORotate(new Vector3(0, 0, 7), playerMoveDuration / 10f, RotateMode.LocalAxisAdd);
        }
    }

    private void GotCoinAnmation(GameObject coin, int coinsNum)
    {
        GameObject valueLabel;
        // The value label spawns where the coin was picked up and gets the player's rotation.
        valueLabel = Instantiate(coinValue, coin.transform.position, transform.rotation);

        // Works out the world position of the on-screen coin counter, nudged left by its x scale,
        // so the coin flies toward it.
        Vector3 tempCoinText = Camera.main.ScreenToWorldPoint(new Vector3(coinText.transform.position.x - coinText.transform.localScale.x, coinText.transform.position.y, coinText.transform.position.z));
        
        Sequence screenCoin = DOTween.Sequence();
        // The coin moves and shrinks to nothing over the same 0.25 s; the scale tween runs
        // alongside the sequence rather than inside it.
        screenCoin.Append(coin.transform.DOMove(tempCoinText, 0.25f));
        coin.transform.DOScale(0f, 0.25f);
        // Only after the flight ends does the counter pulse and the coin object get destroyed, so
        // the coin stays alive for the whole move.
        screenCoin.AppendCallback(() =>
        {
            CoinTextAnmation();
            Destroy(coin);
        }
        );
        StartCoroutine(CoinValueAnimation(valueLabel, coinsNum));
        Sequence valueSequence = DOTween.Sequence();
        // The label rises to the world Y of mid-screen over 1 s while CoinValueAnimation flashes
        // and rocks it.
        valueSequence.Append(valueLabel.transform.DOMoveY(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, 0)).y, 1f));
    }


    private IEnumerator CoinValueAnimation(GameObject coinValueObj, int coinsNum)
    {
        // The label's TextMesh is taken from a child, so the coinValue prefab must have one.
        TextMesh mesh = coinValueObj.GetComponentInChildren<TextMesh>();
        mesh.text = "$" + coinsNum.ToString();

        // Five 0.15 s steps alternate white and red and rock the label between +20 and -20
        // degrees; the label is destroyed about 0.75 s after it spawns.
        yield return new WaitForSeconds(0.15f);
        mesh.color = Color.white;
        coinValueObj.transform.DORotate(new Vector3(0, 0, 20), 0.15f);

        yield return new WaitForSeconds(0.15f);
        mesh.color = Color.red;
        coinValueObj.transform.DORotate(new Vector3(0, 0, -20), 0.15f);

        yield return new WaitForSeconds(0.15f);
        mesh.color = Color.white;
        coinValueObj.transform.DORotate(new Vector3(0, 0, 20), 0.15f);

        yield return new WaitForSeconds(0.15f);
        mesh.color = Color.red;
        coinValueObj.transform.DORotate(new Vector3(0, 0, -20), 0.15f);

        yield return new WaitForSeconds(0.15f);
        mesh.color = Color.white;
        coinValueObj.transform.DORotate(new Vector3(0, 0, 20), 0.15f);

        Destroy(coinValueObj);
    }

    void CoinTextAnmation()
    {
        Sequence temp = DOTween.Sequence();
        // A quick 10% swell and return over 0.2 s.
        temp.Append(coinText.transform.DOScale(1.1f, 0.1f));
        temp.Append(coinText.transform.DOScale(1f, 0.1f));
    }

    public void ShakeCamera(float x, float y)
    {
        // A new shake starts only when no earlier shake sequence is playing, so calls made during
        // a shake are ignored.
        if (coinSequence != null)
        {
            if (!coinSequence.IsPlaying())
            {
                // A sequence that has completed or been killed takes no more tweens, so the shake
                // gets a new one.
                coinSequence = DOTween.Sequence();
                // x is the shake duration and y its strength, with 10 vibrations and 90 degrees of
                // randomness; snapping is off and the shake fades out.
                coinSequence.Append(Camera.main.transform.DOShakePosition(x, y, 10, 90, false, true));
            }
        }
        else
        {
            coinSequence = DOTween.Sequence();
            coinSequence.Append(Camera.main.transform.DOShakePosition(x, y, 10, 90, false, true));
        }
    }


    void changeCloudImage(int tag)
    {
        Debug.Log("changeCloudImage " + tag);
        // Skins 4 to 9 and 12 show no clouds; every other skin uses three sprites starting at tag
        // * 3, so skin 2 takes sprites 6, 7 and 8.
        if (tag != 4 && tag != 5 && tag != 6 && tag != 7 && tag != 8 && tag != 9 && tag != 12)
        {
            cloudOne.SetActive(true);
            cloudTwo.SetActive(true);
            cloudThree.SetActive(true);
            cloudOne.GetComponent<SpriteRenderer>().sprite = cloudsSprites[tag * 3];
            cloudTwo.GetComponent<SpriteRenderer>().sprite = cloudsSprites[tag * 3 + 1];
            cloudThree.GetComponent<SpriteRenderer>().sprite = cloudsSprites[tag * 3 + 2];
        }
        else
        {
            cloudOne.SetActive(false);
            cloudTwo.SetActive(false);
            cloudThree.SetActive(false);
        }
    }

    IEnumerator CloudAnimation(int tag)
    {
        Debug.Log("CloudAnimation1 " + tag);
        // The tag passed in is replaced at once by the saved skin, so the clouds always match the
        // current background.
        tag = SaveData.GetInstance().GetSkin();
        // The screen's top-right corner in world space bounds both the spawn and the end points.
        Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        // Each cloud starts off-screen to the left, offset by two or three times its own x scale,
        // at a random height in the top third of the screen; prefabs come from Clouds at tag * 3
        // to tag * 3 + 2.
        cloudThree = Instantiate(Clouds[tag * 3 + 2], new Vector3(-topRight.x - Clouds[tag * 3 + 2].transform.localScale.x * 3, Random.Range((topRight.y / 3f) * 2f, topRight.y), Clouds[tag * 3 + 2].transform.position.z), Clouds[tag * 3 + 2].transform.rotation);
        cloudTwo = Instantiate(Clouds[tag * 3 + 1], new Vector3(-topRight.x - Clouds[tag * 3 + 1].transform.localScale.x * 2, Random.Range((topRight.y / 3f) * 2f, topRight.y), Clouds[tag * 3 + 1].transform.position.z), Clouds[tag * 3 + 1].transform.rotation);
        cloudOne = Instantiate(Clouds[tag * 3], new Vector3(-topRight.x - Clouds[tag * 3].transform.localScale.x * 2, Random.Range((topRight.y / 3f) * 2f, topRight.y), Clouds[tag * 3].transform.position.z), Clouds[tag * 3].transform.rotation);

        if (tag != 4 && tag != 5 && tag != 6 && tag != 7 && tag != 8 && tag != 9 && tag != 12)
        {
            cloudOne.SetActive(true);
            cloudTwo.SetActive(true);
            cloudThree.SetActive(true);
        }
        else
        {
            cloudOne.SetActive(false);
            cloudTwo.SetActive(false);
            cloudThree.SetActive(false);
        }

        // Durations are whole seconds from Unity's integer Random.Range, whose upper bound is
        // excluded, so cloud one takes 50 to 79 s, cloud two 60 to 99 s and cloud three 70 to 89
        // s.
        int random1 = Random.Range(50, 80);
        cloudOne.transform.DOMoveX(topRight.x + cloudOne.transform.localScale.x * 2, random1);
        // Starts are staggered by 0 to 14 s between clouds.
        yield return new WaitForSeconds(Random.Range(0, 15));

        int random2 = Random.Range(60, 100);
        cloudTwo.transform.DOMoveX(topRight.x + cloudTwo.transform.localScale.x * 2, random2);
        yield return new WaitForSeconds(Random.Range(0, 15));

        int random3 = Random.Range(70, 90);
        cloudThree.transform.DOMoveX(topRight.x + cloudThree.transform.localScale.x * 3, random3);

        int temp = Mathf.Max(random1, random2);

        // Waiting for the longest duration after the last cloud starts means every cloud has
        // reached the right edge before all three are destroyed.
        yield return new WaitForSeconds(Mathf.Max(temp, random3));
        Destroy(cloudThree);
        Destroy(cloudTwo);
        Destroy(cloudOne);
        Debug.Log("CloudAnimation2 " + tag);
        tag = SaveData.GetInstance().GetSkin();
        // The routine restarts itself for the next pass, so it loops for as long as the owning
        // object lives and picks up skin changes between passes.
        yield return StartCoroutine(CloudAnimation(tag));
    }

    private IEnumerator coinShake(GameObject coin)
    {

        // A coin left alone for 8 s blinks twice at 0.1 s intervals and then is removed.
        yield return new WaitForSeconds(8f);

        // Each step checks the coin again because it may have been collected and destroyed during
        // the wait.
        if (coin != null)
        {
            coin.GetComponent<SpriteRenderer>().enabled = false;
        }

        yield return new WaitForSeconds(0.1f);

        if (coin != null)
        {
            coin.GetComponent<SpriteRenderer>().enabled = true;
        }
        yield return new WaitForSeconds(0.1f);

        if (coin != null)
        {
            coin.GetComponent<SpriteRenderer>().enabled = false;
        }
        yield return new WaitForSeconds(0.1f);

        if (coin != null)
        {
            coin.GetComponent<SpriteRenderer>().enabled = true;
        }
        yield return new WaitForSeconds(0.1f);

        if (coin != null)
        {
            Destroy(coin);
        }
    }

    public void BuySuccess(string item)
    {
        waitIAPPannel.SetActive(false);
        // Only the "noads" product changes saved data here; any other item just closes the waiting
        // panel.
        if (item == "noads")
        {
            SaveData.GetInstance().SetNoAds("yes");
        }
    }

    public void HideWaitIAPPanel()
    {
        waitIAPPannel.SetActive(false);
    }

    public void BuyNoAds()
    {
        // The waiting panel stays up until BuySuccess or HideWaitIAPPanel closes it.
        waitIAPPannel.SetActive(true);
        IAPManager.Instance.BuyProduct("noads");
    }

    public void CheckRandomUnlock()
    {
        SaveData.GetInstance().HasNoAds();
    }

    public void OnRandomPlayerSkinToggled(Toggle target)
    {
        // The saved flag is flipped whatever the toggle's new value is, so it stays correct only
        // if this runs once per toggle change.
        if (SaveData.GetInstance().IsRandomPlayerSkin())
        {
            SaveData.GetInstance().SetRandomPlayerSkin(false);
        }
        else
        {
            SaveData.GetInstance().SetRandomPlayerSkin(true);
        }
    }

    public void showPlayerSkinButton()
    {
        playerSkinPannel.SetActive(true);
        if (SaveData.GetInstance().IsRandomPlayerSkin())
        {
            randomPlayerSkinToggle.isOn = true;
        }
        else
        {
            randomPlayerSkinToggle.isOn = false;
        }
        // Clearing old listeners first stops each opening of the panel from adding another handler
        // that would flip the flag again.
        randomPlayerSkinToggle.onValueChanged.RemoveAllListeners();
        randomPlayerSkinToggle.onValueChanged.AddListener((bool a) => { OnRandomPlayerSkinToggled(randomPlayerSkinToggle); });

        unLockedPlayerSkinNum.text = SaveData.GetInstance().GetLockedPlayerSkinNum().ToString() + "/9";
        uniformCoins(playerPrice, SaveData.GetInstance().GetPlayerPrice());
        // The unlock button starts disabled and is enabled only by UpdateUnlockButtonState after a
        // locked skin is picked.
        unLockPlayerButton.interactable = false;
        for (int i = 0; i < playerSkins.Length; i++)
        {
            // The selection frame is moved to the saved skin and starts pulsing.
            if (SaveData.GetInstance().GetPlayerSkin() == i)
            {
                MoveSelectEdge(i);
                PulseSelectEdge();
            }

            // Only unlocked slots get their real sprite here.
            if (SaveData.GetInstance().IsPlayerSkinUnlocked(i))
            {
                playerSkins[i].GetComponent<Image>().sprite = playerSprites[i];
            }
        }
    }

    public void closePlayerSkinButton()
    {
        // The panel is hidden at the end of the frame rather than at once.
        StartCoroutine(deactivePlayerSkinPannel());
        // Closing the panel resets the digit sequence that PlayerSkinSelect collects.
        cheatInput = string.Empty;
        UpdateSettingsIcons();
    }

    IEnumerator deactivePlayerSkinPannel()
    {
        yield return new WaitForEndOfFrame();
        playerSkinPannel.SetActive(false);
    }

    void changePlayerSkin(int tag)
    {
        // Body, wheels and the saved choice all share one index, so playerBodySprites and
        // playerWheelSprites must be ordered like playerSkins.
        playerBody.GetComponent<SpriteRenderer>().sprite = playerBodySprites[tag];
        rightWheel.GetComponent<SpriteRenderer>().sprite = playerWheelSprites[tag];
        leftWheel.GetComponent<SpriteRenderer>().sprite = playerWheelSprites[tag];
        SaveData.GetInstance().SetPlayerSkin(tag);
    }

    void updatePlayerSkin()
    {
        int tag = SaveData.GetInstance().GetPlayerSkin();
        if (SaveData.GetInstance().IsRandomPlayerSkin())
        {
            // Picks the n-th unlocked skin for a random n below the unlocked count; with skins 0,
            // 3 and 5 unlocked and n = 2, the loop skips 0 and 3 and chooses 5.
            int unLockSkinNum = SaveData.GetInstance().GetLockedPlayerSkinNum();
            int tempRandom = Random.Range(0, unLockSkinNum);
            int tempNum = 0;
            for (int i = 0; i < playerSkins.Length; i++)
            {
                if (SaveData.GetInstance().IsPlayerSkinUnlocked(i))
                {
                    if (tempNum == tempRandom)
                    {
                        changePlayerSkin(i);
                        tag = i;
                        break;
                    }
                    else
                    {
                        tempNum++;
                    }
                }
            }
        }
        else
        {
            changePlayerSkin(tag);
        }
    }

    public void unLockPlayerButtonClick()
    {
        // The coin balance is not checked here; the button is only made clickable by
        // UpdateUnlockButtonState when coins cover the price.
        float tempCoins = SaveData.GetInstance().GetCurrentCoins();
        float unLockPrice = SaveData.GetInstance().GetPlayerPrice();
        SaveData.GetInstance().SetCurrentCoins(tempCoins - unLockPrice);

        // Each unlock doubles the next price: with a price of 100 and 250 coins, the balance
        // becomes 150 and the next skin costs 200.
        SaveData.GetInstance().SetPlayerPrice(unLockPrice * 2);
        // playerSelectTag comes from the last PlayerSkinSelect call, which must have picked a
        // locked skin.
        SaveData.GetInstance().UnlockPlayerSkin(playerSelectTag);
        SaveData.GetInstance().AddLockedPlayerSkinNum(1);
        changePlayerSkin(playerSelectTag);
        unLockedPlayerSkinNum.text = SaveData.GetInstance().GetLockedPlayerSkinNum().ToString() + "/9";
        playerSkins[playerSelectTag].GetComponent<Image>().sprite = playerSprites[playerSelectTag];

        updateCoinUI();
        unLockPlayerButton.interactable = false;

        uniformCoins(playerPrice, unLockPrice * 2f);
    }

    public void UpdateUnlockButtonState()
    {
        float tempCoins = SaveData.GetInstance().GetCurrentCoins();
        float unLockPrice = SaveData.GetInstance().GetPlayerPrice();
        // Equal coins and price are enough to unlock.
        if (tempCoins >= unLockPrice)
        {
            unLockPlayerButton.interactable = true;
        }
        else
        {
            unLockPlayerButton.interactable = false;
        }
    }

    public void PlayerSkinSelect(int tag)
    {
        // An unlocked skin is applied at once; a locked one is only framed, and the button shows
        // whether it can be bought.
        if (SaveData.GetInstance().IsPlayerSkinUnlocked(tag))
        {
            changePlayerSkin(tag);
            unLockPlayerButton.interactable = false;
        }
        else
        {
            UpdateUnlockButtonState();
        }
        MoveSelectEdge(tag);
        playerSelectTag = tag;
        // Each tap appends its index, and when the collected digits equal the fixed sequence,
        // devMode runs and the collection starts over.
        cheatInput += tag.ToString();
        if (cheatInput == "117733550808")
        {
            devMode();
            cheatInput = string.Empty;
        }
    }

    public void MoveSelectEdge(int tag)
    {
        selectPlayerEdge.transform.position = playerSkins[tag].transform.position;
    }

    public void PulseSelectEdge()
    {
        // The scale at call time is the one the pulse returns to, so calling this during a pulse
        // can lock in a larger base scale.
        Vector3 scale = selectPlayerEdge.transform.localScale;
        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(selectPlayerEdge.transform.DOScale(new Vector3(1.05f, 1.05f, 1f), 0.3f));
        pulseSequence.Append(selectPlayerEdge.transform.DOScale(scale, 0.3f));
        // Loops of -1 make the pulse repeat with no end.
        pulseSequence.SetLoops(-1);
    }

    public void OnRandomSkinToggled(Toggle target)
    {
        // The same flip-on-change rule as the player-skin toggle applies to the background-skin
        // flag.
        if (SaveData.GetInstance().IsRandomSkin())
        {
            SaveData.GetInstance().SetRandomSkin(false);
        }
        else
        {
            SaveData.GetInstance().SetRandomSkin(true);
        }
    }

    public void showSkinButtonClick()
    {
        skinPannel.SetActive(true);
        if (SaveData.GetInstance().IsRandomSkin())
        {
            randomToggle.isOn = true;
        }
        else
        {
            randomToggle.isOn = false;
        }
        // Old listeners are cleared so repeated openings do not stack handlers.
        randomToggle.onValueChanged.RemoveAllListeners();
        randomToggle.onValueChanged.AddListener((bool a) => { OnRandomSkinToggled(randomToggle); });


        // Unlike the player picker, locked slots are reset to lockedSprite, so every slot's image
        // is set on each opening.
        unLockedNum.text = SaveData.GetInstance().GetLockedSkinNum().ToString() + "/15";
        for (int i = 0; i < skins.Length; i++)
        {
            if (SaveData.GetInstance().GetSkin() == i)
            {
                MoveSelectEdgeTo(i);
                PulseSelectEdge2();
            }

            if (SaveData.GetInstance().IsSkinUnlocked(i))
            {
                skins[i].GetComponent<Image>().sprite = skinSprites[i];
            }
            else
            {
                skins[i].GetComponent<Image>().sprite = lockedSprite;
            }
        }
    }

    public void skinCloseClick()
    {
        StartCoroutine(deactiveSkinPannel());
        UpdateSettingsIcons();
    }

    IEnumerator deactiveSkinPannel()
    {
        yield return new WaitForEndOfFrame();
        skinPannel.SetActive(false);
    }

    void updateTextColor()
    {
        int tag = SaveData.GetInstance().GetSkin();
        // Skins 4, 5, 6, 7, 9, 12 and 15 get white text for contrast; every other skin uses black.
        if (tag != 4 && tag != 5 && tag != 6 && tag != 7 && tag != 9 && tag != 12 && tag != 15)
        {
            coinText.color = Color.black;
            swipTutorialText.color = Color.black;
            PlayingScore.color = Color.black;
            tapToSkip.color = Color.black;
            replayText.color = Color.black;
        }
        else
        {
            coinText.color = Color.white;
            swipTutorialText.color = Color.white;
            PlayingScore.color = Color.white;
            tapToSkip.color = Color.white;
            replayText.color = Color.white;
        }
    }

    void changeSkinBackground(int tag)
    {
        // The material, clouds and particles are swapped between raising and lowering the dark
        // screen.
        SkinAnimation.Instance.DarkScreenGoUp();
        quad.GetComponent<Renderer>().material = skinMaterials[tag];
        changeCloudImage(tag);

        // Only skin 1 has falling sakura particles; every other skin stops them.
        if (tag == 1)
        {
            ParticleManager.Instance.SakuraParticleAnimation(screenTopY);
        }
        else
        {
            ParticleManager.Instance.StopSakuraParticleAnimation();
        }

        SaveData.GetInstance().SetSkin(tag);
        // Choosing a skin clears its new flag.
        if (SaveData.GetInstance().IsNewSkin(tag))
        {
            SaveData.GetInstance().ClearNewSkin(tag);
        }

        SkinAnimation.Instance.DarkScreenGoDown();
        updateTextColor();
    }

    void updateSkinBackground()
    {
        int tag = SaveData.GetInstance().GetSkin();
        // Keeps the quad's height and sets its width from the screen's aspect; at 1080 by 1920 the
        // ratio is about 1.78, so a height of 10 gives a width of about 5.63.
        float ratio = (float)Screen.height / Screen.width;
        quad.transform.localScale = new Vector3(quad.transform.localScale.y / ratio, quad.transform.localScale.y, quad.transform.localScale.z);

        if (SaveData.GetInstance().IsRandomSkin())
        {
            int unLockSkinNum = SaveData.GetInstance().GetLockedSkinNum();

            // The same n-th-unlocked-skin pick as updatePlayerSkin, over a fixed 15 background
            // skins, with the pick saved as the current skin.
            int tempRandom = Random.Range(0, unLockSkinNum);
            int tempNum = 0;
            for (int i = 0; i < 15; i++)
            {
                if (SaveData.GetInstance().IsSkinUnlocked(i))
                {
                    if (tempNum == tempRandom)
                    {
                        quad.GetComponent<Renderer>().material = skinMaterials[i];
                        tag = i;
                        SaveData.GetInstance().SetSkin(i);
                        if (SaveData.GetInstance().IsNewSkin(i))
                        {
                            SaveData.GetInstance().ClearNewSkin(i);
                        }
                        break;
                    }
                    else
                    {
                        tempNum++;
                    }
                }
            }
        }
        else
        {
            // Without random mode the saved skin is applied as is.
            quad.GetComponent<Renderer>().material = skinMaterials[tag];
        }

        if (tag == 1)
        {
            ParticleManager.Instance.SakuraParticleAnimation(screenTopY);
        }
        else
        {
            ParticleManager.Instance.StopSakuraParticleAnimation();
        }

        // Only the lowering half of the dark-screen transition runs here, and the clouds are left
        // unchanged.
        SkinAnimation.Instance.DarkScreenGoDown();
        updateTextColor();
    }

    public void okProgressPannel()
    {
        progressPannel.SetActive(false);
    }
}
