/*
 * Handles touch input for the player, coin and score bookkeeping with the HUD text that shows
 * them, collecting offline earnings, and the timed spawning of numbered balls. TouchController
 * branches on the shared status field. In the LevelComplete and Continue states, dragging steers
 * the player through PlayerTurnTo and holding fires on a cooldown. In the reward, retry, tutorial
 * and offline states, taps change status and call RefreshStatusPanels. GenerateBallsStrategy
 * restarts itself every 3 seconds while play lasts and calls GenerateBalls when the size-weighted
 * ball count is below a cap. Coins are kept in SaveData, so AddCoins writes the new total before
 * updateCoinUI reads it back to format it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public partial class PlayerController : MonoBehaviour {

    //恢复离线收益
    public void CollectOfflineEarnings()
    {
        // The reward is twice earnedCoins, and the saved timestamp is then reset to now.
        AddCoins(earnedCoins * 2);
        string currentTime = SaveData.GetInstance().GetUnixTimeNow();
        SaveData.GetInstance().SetTimeStamp(currentTime);
        RefreshStatusPanels();
        StartCoroutine(playOfflineParticle());
        // Both coroutines start here: the particle one waits one frame before playing, while the
        // panel one is started right away.
        StartCoroutine(disactiveOfflinePannel());
    }
    IEnumerator playOfflineParticle()
    {
        yield return null;//需要延缓几帧的原因是特效播放需要在UI生成之后
        offlineEaringParticle();
    }
	private void offlineEaringParticle()
	{
        // Converting the screen's top edge (x 0, y Screen.height) gives the world y where the coin
        // particles start.
        var particlePositionY = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
        ParticleManager.Instance.coinearningParticle(particlePositionY);
		AudioManager.Instance.PlayCollectAudio();
	}


    //scoreincrase
    public void AddScore(float score)
	{
		totalScore += score;

		// totalScore always grows, but the score label and its pulse refresh only in the
		// LevelComplete state.
		if(status == GameStatus.LevelComplete)
        {
			updateScoreUI();
        }
	}

    //show level bar
    private void showLevelUI()
	{
		levelSlider.gameObject.SetActive(true);
		levelSlider.minValue = 0;
		// The bar runs from 0 to the saved level reward and starts empty each time it is shown.
		levelSlider.maxValue = SaveData.GetInstance().GetLevelReward();
        levelSlider.value = 0;
		// The two end labels show the current level and the next one.
		minLevel.text = SaveData.GetInstance().GetCurrentLevel().ToString();
		maxLevel.text = (SaveData.GetInstance().GetCurrentLevel() + 1).ToString();

	}
	//hide level bar
	private void hideLevelUI()
	{
		levelSlider.gameObject.SetActive(false);
	}


	

	//Up coin
	public void AddCoins(float coins)
	{
		// This is a read-modify-write on the saved total, followed by a HUD refresh.
		float coinsSum = SaveData.GetInstance().GetCurrentCoins();
		coinsSum += coins;
		SaveData.GetInstance().SetCurrentCoins(coinsSum);
		updateCoinUI();
	}

    /// <summary>
    /// The new value is set, then the label pulses to 1.2 scale over 0.1 s and back to 1 over
    /// another 0.1 s.
    /// </summary>
    void updateScoreUI()
    { PlayingScore.text = totalScore.ToString();
		Sequence scoreSequence = DOTween.Sequence();
		scoreSequence.Append(PlayingScore.transform.DOScale(1.2f, 0.1f));
		scoreSequence.Append(PlayingScore.transform.DOScale(1f, 0.1f));
	}

	void updateCoinUI()
	{
        var currency = SaveData.GetInstance().GetCurrentCoins();
		int thousands = 0;
		// Each pass divides by 1000 and counts one group. The check uses the value rounded to two
		// decimals, so 999.996 (shown as "1000.00") becomes 1.00 with a "K". Example: 2,500,000
		// goes to 2500, then 2.5, with two groups, giving "2.50M".
		while((float.Parse(currency.ToString("f2")) >= 1000))
		{
            
			currency = currency / 1000;
			thousands++;
           
		}
		
        float xFloat;
        // A mantissa of 100 or more moves the label further from the right edge (76 px against 66
        // px).
        if (currency >= 100)
        {
            xFloat = Screen.width - 76;
        }
        else
        {
             xFloat= Screen.width - 66;
        }
		
		// With no groups the raw float is shown unformatted, and the label sits 10 px from the
		// right edge.
		if (thousands == 0)
		{
			coinText.transform.position = new Vector3(Screen.width - 10, coinText.transform.position.y, coinText.transform.position.z);
			coinText.text = currency.ToString();
		}
		
		else if (thousands == 1)
		{
			coinText.transform.position = new Vector3(xFloat, coinText.transform.position.y, coinText.transform.position.z);
			coinText.text = currency.ToString("f2") + "K";
		}
			
		else if (thousands == 2)
		{
			coinText.transform.position = new Vector3(xFloat, coinText.transform.position.y, coinText.transform.position.z);
			coinText.text = currency.ToString("f2") + "M";
		}
		
		else if (thousands == 3)
		{
			coinText.transform.position = new Vector3(xFloat, coinText.transform.position.y, coinText.transform.position.z);
			coinText.text = currency.ToString("f2") + "KM";
		}
			
		else if (thousands ==  4)
		{
			// Four groups move the label another 10 px to the left.
			coinText.transform.position = new Vector3(xFloat - 10, coinText.transform.position.y, coinText.transform.position.z);
			coinText.text = currency.ToString("f2") + "MM";
		}

		else if (thousands >= 5)
		{
			// Five or more groups show "INF" in place of a number.
			coinText.transform.position = new Vector3(Screen.width - 10, coinText.transform.position.y, coinText.transform.position.z);
			coinText.text = "INF";
		}
	}
	//current Touch logic
	void TouchController(){

		if (status == GameStatus.LevelComplete || status == GameStatus.Continue) {
			
			
			// The starting point is stored only on a one-touch press, and drag direction is
			// measured from it.
			if(Input.GetMouseButtonDown(0) && Input.touchCount == 1)
			{
				lastTouchPosition = Input.mousePosition;
			}
			
			// single touch logic
			if(Input.GetMouseButton(0))
			{
				// removes both flicker and drift
				if (Input.touchCount == 1) {
					// Moving right plays WheelAnimation(0) and any other move plays
					// WheelAnimation(1). The new position then becomes the reference, and the
					// player is sent toward it.
					if (lastTouchPosition != Input.mousePosition)
					{
						if (Input.mousePosition.x > lastTouchPosition.x)
						{
							WheelAnimation(0);
						}
						else
						{
							WheelAnimation(1);
						}
						lastTouchPosition = Input.mousePosition;
						PlayerTurnTo(lastTouchPosition);
					}
				}

				//push fire buttion firespeed
				float fireCD = fireSpeed - SaveData.GetInstance().GetFireSpeed() * 1.5f;
				// fire speed
				if(fireCD <= 7.0f)
				{
					fireCD = 7.0f;
				}
				// The cooldown is fireSpeed minus 1.5 times the saved fire-speed value, with a
				// floor of 7, then divided by 120 to give seconds. Example: 20 and 4 give 14, so
				// one shot every ≈0.117 s. The floor gives a minimum interval of ≈0.058 s.
				if(fireTimer >= fireCD / 120.0f)
				{
					
					// The timer resets on each shot. It only advances while the button is held, so
					// between holds it keeps its value.
					fireTimer = 0;
					FireBodyAnimationStart();// 射击动画开始
					AudioManager.Instance.PlayShotAudio();
					Shooting();
				}
				fireTimer += Time.deltaTime;
			}

		}
		else if (status == GameStatus.GiftReward) {

			// In GiftReward, a release that is not over UI sets Retry and reloads GameScene.
			if (Input.GetMouseButtonUp(0)) {

				if (PointerUiChecker.Instance.IsPointerOverUi (Input.GetTouch (0).position))
					return;

				status = GameStatus.Retry;
				SceneManager.LoadScene ("GameScene");
			}

		}

		else if (status == GameStatus.BonusReward) {

			// In BonusReward, a release that is not over UI opens the game-over screen.
			if (Input.GetMouseButtonUp (0)) {

				if (PointerUiChecker.Instance.IsPointerOverUi (Input.GetTouch (0).position))
					return;

				ShowGameOverScreen ();
			}

		} else if (status == GameStatus.Retry) {

			// In Retry, a press (not a release) that is not over UI returns to LevelComplete.
			if (Input.GetMouseButtonDown (0)) {

				if (PointerUiChecker.Instance.IsPointerOverUi (Input.GetTouch (0).position))
					return;

				status = GameStatus.LevelComplete;
				RefreshStatusPanels ();
			}

		}
        else if (status == GameStatus.Tutorial)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // In the Tutorial state only taps that land on UI turn the page.
                if (PointerUiChecker.Instance.IsPointerOverUi(Input.GetTouch(0).position))
                {
                    tapCount++;
                    RefreshStatusPanels();
                }

            }
        }
		else if (status == GameStatus.OfflineReward && awaitingMenuTap) {

			// This runs only while awaitingMenuTap is set. Clearing the flag makes the bottom
			// panel hide once before play resumes in LevelComplete.
			if (Input.touchCount > 0 && PointerUiChecker.Instance.IsPointerOverUi (Input.GetTouch (0).position)) {
				hideMenuBottomPannelAnimation ();
				awaitingMenuTap = false;
				status = GameStatus.LevelComplete;
				RefreshStatusPanels ();
			}
		}

	}

    //Generate strategy

    IEnumerator GenerateBallsStrategy()
    {
        // The wait puts the status check and ball count at the end of the frame.
        yield return new WaitForEndOfFrame();

        if (status == GameStatus.LevelComplete || status == GameStatus.Continue)
        {
            // 生成ball的间隔时间：new 3s

            // 各型号球生成情况记录

            int ballsSum = 0;
            // Ball tags are weighted 1, 2, 4 and 8 by size. For example, one Ball_l and two Ball_s
            // count as 6.
            ballsSum += GameObject.FindGameObjectsWithTag("Ball_s").Length;
            ballsSum += GameObject.FindGameObjectsWithTag("Ball_m").Length * 2;
            ballsSum += GameObject.FindGameObjectsWithTag("Ball_l").Length * 4;
            ballsSum += GameObject.FindGameObjectsWithTag("Ball_xl").Length * 8;

            // In unlimited mode the cap is 8. Otherwise it is 5 below a score of 50 and 6 from 50
            // up.
            if (GameData.GetInstance().IsUnlimitedBalls)
            {
                if (ballsSum < 8)
                {
                    GenerateBalls();
                }
            }
            else
            {
                int ballTotal = 6;
                if (totalScore < 50f)
                {
                    ballTotal = 5;
                }
                else
                {
                    ballTotal = 6;
                }

                // Each round spawns at most one ball.
                if (ballsSum < ballTotal)
                {
                    GenerateBalls();
                }
            }

            yield return new WaitForSeconds(3f);
            // The coroutine starts its next round every 3 s and ends, so no chain of waiting
            // rounds builds up; the rounds stop as soon as status leaves LevelComplete or Continue.
            StartCoroutine(GenerateBallsStrategy());

        }
    }

    void PlayerTurnTo(Vector3 pos)
    {
        // The player's x is tweened to the touch only when its whole width fits within
        // ±ScreenHalfWidth. A target past either bound leaves the player where it is, without
        // clamping. Each call replaces moveSequence.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
        moveSequence = DOTween.Sequence();
        // 超出边界判定
        if (worldPos.x < ScreenHalfWidth - transform.localScale.x / 2)
        {
            if (worldPos.x > -ScreenHalfWidth + transform.localScale.x / 2)
            {
                moveSequence.Append(transform.DOMove(new Vector3(worldPos.x, transform.position.y, transform.position.z), playerMoveDuration).SetEase(Ease.Linear));
            }
        }
    }
    /// <summary>
    /// Chooses a side (Random.Range(0,2) gives 0 or 1), a number and a colour index. It then spawns
    /// the skin's prefab just off-screen at y 3, sets its labels, sprite tier and sorting order,
    /// and tweens it to (0, 3) over 2 s.
    /// </summary>
    private void GenerateBalls()
	{
		// 左右生成
		ThrowDirection = Random.Range(0,2);
		float number = 1f;
		int shape = SaveData.GetInstance().GetSkin();
		int color = 0;
		if(GameData.GetInstance().IsUnlimitedBalls)
		{

			// The roll 0–99 splits into colour 0 for 15%, 1 for 40%, 2 for 30% and 3 for 15%.
			int colorRandom = Random.Range(0,100);
			if(colorRandom < 15)
			{
				color = 0;
			}
			else if(colorRandom >= 15 && colorRandom < 55)
			{
				color = 1;
			}
			else if(colorRandom >= 55 && colorRandom < 85)
			{
				color = 2;
			}
			else
			{
				color = 3;
			}


			if(GameData.GetInstance().LevelIndex < 5)
			{
				// The integer Random.Range excludes its upper bound, so a current level of 3
				// yields 1 or 2.
				number = Random.Range(1,(int)SaveData.GetInstance().GetCurrentLevel());
			}
			else
			{
                // The float range result is truncated to a whole number.
                number = (int)Random.Range(GetMinBallNumber(), GetMaxBallNumber());
			}

			// On levels below index 5, colours above 1 are lowered to 1.
			if(GameData.GetInstance().LevelIndex < 5 && color > 1)
			{
				color = 1;
			}
		}
		else
		{

			if (totalScore < 50f)
            {
                // The float Random.Range includes its upper bound. A score of 25 gives ceil(2.5)+1
                // = 4, so number falls in [1, 4]. A score of 0 gives exactly 1.
                number = Random.Range(1f, Mathf.Ceil(totalScore / 10f) + 1f);
            }
            else
            {
                number = Random.Range(GetMinBallNumber(), GetMaxBallNumber());
            }

            int colorRandom = Random.Range(0,100);
			if(colorRandom < 15)
			{
				color = 0;
			}
			else if(colorRandom >= 15 && colorRandom < 55)
			{
				color = 1;
			}
			else if(colorRandom >= 55 && colorRandom < 85)
			{
				color = 2;
			}
			else
			{
				color = 3;
			}

			// Balls numbered under 5 are limited to colours 0 and 1.
			if(number < 5 && color > 1)
			{
				color = 1;
			}
		}
			
		//generate 
		if (ThrowDirection == 0) {

			// Skins 8, 9 and 12 share balls2, and other skin values select their own array, with
			// balls as the default. The spawn x is ScreenHalfWidth plus half the prefab's width,
			// which places it just past the right edge.
			if(shape == 8 || shape == 9 || shape == 12){
				currentBall = Instantiate (balls2[color], new Vector3 (ScreenHalfWidth + balls2[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

			else if(shape == 2)
			{
				currentBall = Instantiate (balls1[color], new Vector3 (ScreenHalfWidth + balls1[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

			else if(shape == 1)
			{
				currentBall = Instantiate (balls4[color], new Vector3 (ScreenHalfWidth + balls4[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

			else if(shape == 4)
			{
				currentBall = Instantiate (balls5[color], new Vector3 (ScreenHalfWidth + balls5[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

            else if (shape == 11)
            {
                currentBall = Instantiate(balls6[color], new Vector3(ScreenHalfWidth + balls6[color].transform.localScale.x / 2, 3f, 0), transform.rotation);
            }

            else if (shape == 15)
            {
                currentBall = Instantiate(balls3[color], new Vector3(ScreenHalfWidth + balls3[color].transform.localScale.x / 2, 3f, 0), transform.rotation);
            }

            else
            {
                currentBall = Instantiate(balls[color], new Vector3(ScreenHalfWidth + balls[color].transform.localScale.x / 2, 3f, 0), transform.rotation);
            }
				
		} else if (ThrowDirection == 1) {

			if(shape == 8 || shape == 9 || shape == 12){
				// This branch mirrors the right-side one, spawning just past the left edge with
				// the same skin-to-array mapping.
				currentBall = Instantiate (balls2[color], new Vector3 (-ScreenHalfWidth - balls2[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

			else if(shape == 2)
			{
				currentBall = Instantiate (balls1[color], new Vector3 (-ScreenHalfWidth - balls1[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

			else if(shape == 1)
			{
				currentBall = Instantiate (balls4[color], new Vector3 (-ScreenHalfWidth - balls4[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

			else if(shape == 4)
			{
				currentBall = Instantiate (balls5[color], new Vector3 (-ScreenHalfWidth - balls5[color].transform.localScale.x/2, 3f, 0), transform.rotation);
			}

            else if (shape == 11)
            {
                currentBall = Instantiate(balls6[color], new Vector3(-ScreenHalfWidth - balls6[color].transform.localScale.x / 2, 3f, 0), transform.rotation);
            }

            else if (shape == 15)
            {
                currentBall = Instantiate(balls3[color], new Vector3(-ScreenHalfWidth - balls3[color].transform.localScale.x / 2, 3f, 0), transform.rotation);
            }

            else
            {
                currentBall = Instantiate(balls[color], new Vector3(-ScreenHalfWidth - balls[color].transform.localScale.x / 2, 3f, 0), transform.rotation);
            }
                
		}
		// Making the body kinematic keeps physics from acting on the ball while the DOMove tween
		// carries it in.
		currentBall.GetComponent<Rigidbody2D>().isKinematic = true;

		// TMPro text
		TextMeshPro textNumber = currentBall.GetComponentInChildren<TextMeshPro> ();

		// set the text for the number;
		currentBall.GetComponentInChildren<TextMesh>().text = "" + Mathf.Ceil (number);
		// The TextMesh and Text labels get the ceiling of number. The TextMeshPro label is set
		// further down with K formatting.
		currentBall.GetComponent<Text>().text = "" + Mathf.Ceil (number);


		currentBall.GetComponent<SpriteRenderer>().size = new Vector2(currentBall.transform.localScale.x,currentBall.transform.localScale.y);
		// skin zifu
		int ballIndex = 0;
        // The sprite tier comes from number as a fraction of GetMaxBallNumber, with bands ending
        // at 10%, 20%, 30%, 40%, 60%, 80% and above. For example, with a max of 100, the number 45
        // lies between 40 and 60 and gets index 4.
        if (number >= 0 && number <= GetMaxBallNumber() / 10f)
        {
            ballIndex = 0;
        }
        else if (number > GetMaxBallNumber() / 10f && number <= GetMaxBallNumber() / 10f * 2f)
        {
            ballIndex = 1;
        }
        else if (number > GetMaxBallNumber() / 10f * 2f && number <= GetMaxBallNumber() / 10f * 3f)
        {
            ballIndex = 2;
        }
        else if (number > GetMaxBallNumber() / 10f * 3f && number <= GetMaxBallNumber() / 10f * 4f)
        {
            ballIndex = 3;
        }
        else if (number > GetMaxBallNumber() / 10f * 4f && number <= GetMaxBallNumber() / 10f * 6f)
        {
            ballIndex = 4;
        }
        else if (number > GetMaxBallNumber() / 10f * 6f && number <= GetMaxBallNumber() / 10f * 8f)
        {
            ballIndex = 5;
        }
        else if (number > GetMaxBallNumber() / 10f * 8f)
        {
            ballIndex = 6;
        }

        // Any number of 2 or less falls back to tier 0, whatever band it matched.
        if (number <= 2)
        {
            ballIndex = 0;
        }


        // The sprite array follows the same skin mapping as the prefab choice, indexed by the
        // tier.
        if (shape == 8 || shape == 9 || shape == 12){
			currentBall.GetComponent<SpriteRenderer>().sprite = sprites2[ballIndex];
		}
		else if(shape == 1)
		{
			currentBall.GetComponent<SpriteRenderer>().sprite = sprites4[ballIndex];
		}
		else if(shape == 2)
		{
			currentBall.GetComponent<SpriteRenderer>().sprite = sprites1[ballIndex];
		}
		else if(shape == 4)
		{
			currentBall.GetComponent<SpriteRenderer>().sprite = sprites5[ballIndex];
		}
        else if(shape == 11)
        {
            currentBall.GetComponent<SpriteRenderer>().sprite = sprites6[ballIndex];
        }
        else if (shape == 15)
        {
            currentBall.GetComponent<SpriteRenderer>().sprite = sprites3[ballIndex];
        }
        else
        {
            currentBall.GetComponent<SpriteRenderer>().sprite = sprites[ballIndex];
        }

        // 颜色+数字
        int thousands = 0;

        // Numbers of 1000 or more are reduced by thousands. For example, 2500 becomes 2.5 with one
        // group and shows "2.5K".
        while (number >= 1000)
        {
            number = number / 1000;
            thousands++;
        }

        if (thousands == 0)
        {
            textNumber.text = "" + Mathf.Ceil(number);
        }
            
        else if (thousands == 1)
        {
            textNumber.text = number.ToString("f1") + "K";
        }

        // 球球层级
        int sotingOrders;
        // Each ball's sorting order is one lower than the last one's, so newer balls draw behind
        // older ones. The sprite and its label share the order, and the counter is written back to
        // GameData for the next spawn.
        sotingOrders = GameData.GetInstance().BallSortingOrder - 1;
        currentBall.GetComponent<SpriteRenderer>().sortingOrder = sotingOrders;
		currentBall.GetComponentInChildren<TMPro.TextMeshPro>().sortingOrder = sotingOrders;
        GameData.GetInstance().BallSortingOrder = sotingOrders;
		// 球球运动

		currentBall.transform.DOMove(new Vector3 (0f, 3f, 0f), 2f);

	}


}
