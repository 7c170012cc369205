/*
 * Spawns and animates numbered balls, coins and player shots. StartSeparateBalls runs a coroutine
 * that, after the frame ends, clones two balls from the saved skin's prefab set at one point. Each
 * clone gets half the parent's number and is pushed apart from the other. Both are layered beneath
 * earlier balls through the shared sorting counter in GameData, and their sprite is picked from
 * the number's band of GetMaxBallNumber. GetMinBallNumber and GetMaxBallNumber derive number
 * ranges from score, saved fire power and stage. UpdateBallGravity releases kinematic balls once
 * they are inside the screen, and Shooting fires one to five projectiles by fire power tier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public partial class PlayerController : MonoBehaviour {
    /// <summary>
    /// Splits a ball into two at pos. originBall is the parent's number as text and must parse as
    /// an int, or int.Parse throws and the coroutine ends before any ball appears. tag is one-based
    /// and selects the prefab within the skin's array, so it must lie between 1 and that array's
    /// length. The two new balls are kept in LeftBall and RightBall, which every call overwrites.
    /// </summary>
    IEnumerator SeparateBallsIE(string originBall, Vector3 pos, int tag)
    {
        // The spawn waits until the current frame has finished rendering, so it never happens
        // inside the caller's own call.
        yield return new WaitForEndOfFrame();
        // The saved skin picks both the prefab array here and the sprite array further down. Skins
        // 8, 9 and 12 share one set, and any skin not listed falls back to the default balls and
        // sprites.
        int current = SaveData.GetInstance().GetSkin();

        if (current == 8 || current == 9 || current == 12)
        {
            LeftBall = Instantiate(balls2[tag - 1], pos, transform.rotation);
        }
        else if (current == 1)
        {
            LeftBall = Instantiate(balls4[tag - 1], pos, transform.rotation);
        }
        else if (current == 2)
        {
            LeftBall = Instantiate(balls1[tag - 1], pos, transform.rotation);
        }
        else if (current == 4)
        {
            LeftBall = Instantiate(balls5[tag - 1], pos, transform.rotation);
        }
        else if (current == 11)
        {
            LeftBall = Instantiate(balls6[tag - 1], pos, transform.rotation);
        }
        else if (current == 15)
        {
            LeftBall = Instantiate(balls3[tag - 1], pos, transform.rotation);
        }
        else
        {
            LeftBall = Instantiate(balls[tag - 1], pos, transform.rotation);
        }
        
        float leftValue = 0;
        if (int.Parse(originBall) == 1)
        {
            leftValue = 1;
        }
        else
        {
            // With equal bounds the int Random.Range returns that bound, so each half is the
            // parent's number halved with integer division. For example, "9" gives 4 and 4, and
            // "3000" gives 1500 and 1500. A parent of 1 is caught above so it yields two balls of
            // 1, not 0.
            leftValue = Random.Range(int.Parse(originBall) / 2, int.Parse(originBall) / 2);
        }

        // The TextMeshPro reference is kept so its text can be written at the end, after the value
        // is shortened to thousands; the TextMesh and UI Text below get the plain number.
        TMP_Text ballTextMesh = LeftBall.GetComponentInChildren<TextMeshPro>();
        LeftBall.GetComponentInChildren<TextMesh>().text = leftValue.ToString();
        LeftBall.GetComponent<UnityEngine.UI.Text>().text = leftValue.ToString();
        // The left half is pushed up and to the left and spins counterclockwise without end; the
        // right half below mirrors this with a push to the right and a clockwise spin.
        LeftBall.GetComponent<Rigidbody2D>().AddForce(new Vector3(-100, 150, 0));
        LeftBall.transform.DORotate(new Vector3(0, 0, 360), 4, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

        // The right half is cloned from the same array chosen for the left, so both halves always
        // share a skin.
        if (current == 8 || current == 9 || current == 12)
        {
            RightBall = Instantiate(balls2[tag - 1], pos, transform.rotation);
        }
        else if (current == 1)
        {
            RightBall = Instantiate(balls4[tag - 1], pos, transform.rotation);
        }
        else if (current == 2)
        {
            RightBall = Instantiate(balls1[tag - 1], pos, transform.rotation);
        }
        else if (current == 4)
        {
            RightBall = Instantiate(balls5[tag - 1], pos, transform.rotation);
        }
        else if (current == 11)
        {
            RightBall = Instantiate(balls6[tag - 1], pos, transform.rotation);
        }
        else if (current == 15)
        {
            RightBall = Instantiate(balls3[tag - 1], pos, transform.rotation);
        }
        else
        {
            RightBall = Instantiate(balls[tag - 1], pos, transform.rotation);
        }

        float rightValue = 0;
        if (int.Parse(originBall) == 1)
        {
            rightValue = 1;
        }
        else
        {
            rightValue = Random.Range(int.Parse(originBall) / 2, int.Parse(originBall) / 2);
        }

        TMP_Text ballTextMesh2 = RightBall.GetComponentInChildren<TextMeshPro>();
        RightBall.GetComponentInChildren<TextMesh>().text = rightValue.ToString();
        RightBall.GetComponent<UnityEngine.UI.Text>().text = rightValue.ToString();
        RightBall.GetComponent<Rigidbody2D>().AddForce(new Vector3(100, 150, 0));
        RightBall.transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

        // The sprite's drawn size is matched to each ball's scale; this size only affects drawing
        // when the renderer uses sliced or tiled draw mode.
        LeftBall.GetComponent<SpriteRenderer>().size = new Vector2(LeftBall.transform.localScale.x, LeftBall.transform.localScale.y);
        RightBall.GetComponent<SpriteRenderer>().size = new Vector2(RightBall.transform.localScale.x, RightBall.transform.localScale.y);

        // Each new ball takes one below the shared counter and writes it back, so later balls draw
        // behind earlier ones. For example, a counter of 100 gives the right half 99 and the left
        // half 98, and leaves 98 for the next split. Each number label uses the same order as its
        // ball.
        int order = GameData.GetInstance().BallSortingOrder - 1;

        RightBall.GetComponent<SpriteRenderer>().sortingOrder = order;
        RightBall.GetComponentInChildren<TextMeshPro>().sortingOrder = order;
        GameData.GetInstance().BallSortingOrder = order;

        order = GameData.GetInstance().BallSortingOrder - 1;
        LeftBall.GetComponent<SpriteRenderer>().sortingOrder = order;
        LeftBall.GetComponentInChildren<TextMeshPro>().sortingOrder = order;
        GameData.GetInstance().BallSortingOrder = order;

        // The look is chosen by the value's share of GetMaxBallNumber(), in tenths. For example,
        // with a max of 50 each tenth is 5, so a value of 12 (above 10 and up to 15) gets index 2.
        // The bands widen to two tenths at indices 4 and 5, and anything above 8 tenths gets index 6.
        int ballIndex = 0;
        // If the max were 0, every band bound would be 0 and any positive value would land in
        // index 6 before the rule below resets values of 2 or less.
        if (leftValue > 0 && leftValue <= GetMaxBallNumber() / 10f)
        {
            ballIndex = 0;
        }
        else if (leftValue > GetMaxBallNumber() / 10f && leftValue <= GetMaxBallNumber() / 10f * 2f)
        {
            ballIndex = 1;
        }
        else if (leftValue > GetMaxBallNumber() / 10f * 2f && leftValue <= GetMaxBallNumber() / 10f * 3f)
        {
            ballIndex = 2;
        }
        else if (leftValue > GetMaxBallNumber() / 10f * 3f && leftValue <= GetMaxBallNumber() / 10f * 4f)
        {
            ballIndex = 3;
        }
        else if (leftValue > GetMaxBallNumber() / 10f * 4f && leftValue <= GetMaxBallNumber() / 10f * 6f)
        {
            ballIndex = 4;
        }
        else if (leftValue > GetMaxBallNumber() / 10f * 6f && leftValue <= GetMaxBallNumber() / 10f * 8f)
        {
            ballIndex = 5;
        }
        else if (leftValue > GetMaxBallNumber() / 10f * 8f)
        {
            ballIndex = 6;
        }

        // Values of 2 or less always use the first look, whatever the max.
        if (leftValue <= 2)
        {
            ballIndex = 0;
        }

        // Both halves carry the same value, so the band found from the left value is applied to
        // both sprites.
        if (current == 8 || current == 9 || current == 12)
        {
            LeftBall.GetComponent<SpriteRenderer>().sprite = sprites2[ballIndex];
            RightBall.GetComponent<SpriteRenderer>().sprite = sprites2[ballIndex];
        }
        else if (current == 1)
        {
            LeftBall.GetComponent<SpriteRenderer>().sprite = sprites4[ballIndex];
            RightBall.GetComponent<SpriteRenderer>().sprite = sprites4[ballIndex];
        }
        else if (current == 2)
        {
            LeftBall.GetComponent<SpriteRenderer>().sprite = sprites1[ballIndex];
            RightBall.GetComponent<SpriteRenderer>().sprite = sprites1[ballIndex];
        }
        else if (current == 4)
        {
            LeftBall.GetComponent<SpriteRenderer>().sprite = sprites5[ballIndex];
            RightBall.GetComponent<SpriteRenderer>().sprite = sprites5[ballIndex];
        }
        else if (current == 11)
        {
            LeftBall.GetComponent<SpriteRenderer>().sprite = sprites6[ballIndex];
            RightBall.GetComponent<SpriteRenderer>().sprite = sprites6[ballIndex];
        }
        else if (current == 15)
        {
            LeftBall.GetComponent<SpriteRenderer>().sprite = sprites3[ballIndex];
            RightBall.GetComponent<SpriteRenderer>().sprite = sprites3[ballIndex];
        }
        else
        {
            LeftBall.GetComponent<SpriteRenderer>().sprite = sprites[ballIndex];
            RightBall.GetComponent<SpriteRenderer>().sprite = sprites[ballIndex];
        }

        int i = 0;
        // Each pass divides by 1000. For example, 4500 becomes 4.5 with i = 1 and is shown as
        // "4.5K". Only i values of 0 and 1 write any text.
        while (leftValue >= 1000)
        {
            leftValue /= 1000;
            i++;
        }
        if (i == 0)
        {
            ballTextMesh.text = leftValue.ToString();
        }
        else if (i == 1)
        {
            // Values from 1000 up get one decimal, so 12345 shows as "12.3K"; anything below 1000
            // prints as is, such as "450".
            ballTextMesh.text = leftValue.ToString("f1") + "K";
        }

        // The right label is shortened the same way; i is reset first so the left count does not
        // carry over.
        i = 0;
        while (rightValue >= 1000)
        {
            rightValue /= 1000;
            i++;
        }
        if (i == 0)
        {
            ballTextMesh2.text = rightValue.ToString();
        }
        else if (i == 1)
        {
            ballTextMesh2.text = rightValue.ToString("f1") + "K";
        }
    }
    /// <summary>
    /// Public entry point for a split. The work runs as a coroutine on this component, so it stops
    /// if this object is disabled or destroyed before the frame ends.
    /// </summary>
    public void StartSeparateBalls(string originBall, Vector3 pos, int tag)
    {
        StartCoroutine(SeparateBallsIE(originBall, pos, tag));
    }
    /// <summary>
    /// Rolls whether a drop at pos yields coins, and how many. chance is a whole number from 0 to
    /// 99, so the drop succeeds with a probability of (60 + bonus) percent.
    /// </summary>
    public void SpawnCoins(Vector3 pos)
    {
        float chance = Random.Range(0, 100);
        // The bonus is a tenth of the saved coin rate, capped at 50. For example, a rate of 200
        // gives 20 and an 80 percent chance, and any bonus of 40 or more makes every roll succeed.
        float rateBonus = SaveData.GetInstance().GetCoinsRate() / 10f;
        if (rateBonus >= 50)
        {
            rateBonus = 50;
        }
        if (chance >= 0 && chance < (60 + rateBonus))
        {
            int rand = 1;

            // When four or more coins are allowed, the count follows fixed odds: 40 percent one
            // coin, 30 percent two, 25 percent three and 5 percent the full MaxCoinsPerDrop.
            if (MaxCoinsPerDrop >= 4)
            {
                int chance1 = Random.Range(0, 100);
                if (chance1 >= 0 && chance1 < 40)
                {
                    rand = 1;
                }
                else if (chance1 >= 40 && chance1 < 70)
                {
                    rand = 2;
                }
                else if (chance1 >= 70 && chance1 < 95)
                {
                    rand = 3;
                }
                else if (chance1 >= 95 && chance1 < 100)
                {
                    rand = MaxCoinsPerDrop;
                }
            }
            else
            {
                // The int Range excludes its upper bound, so this gives 1 up to MaxCoinsPerDrop.
                rand = Random.Range(1, MaxCoinsPerDrop + 1);
            }

            // Each coin is a fresh instance of the first coin prefab. It is kicked left or right
            // with even odds by a random push to the side and downward, then shaken by its own
            // coinShake coroutine; SpawnedCoin keeps only the last one.
            while (rand > 0)
            {
                rand -= 1;
                SpawnedCoin = Instantiate(coinsObjs[0], pos, transform.rotation);
                int chance3 = Random.Range(0, 2);
                if (chance3 == 0)
                {
                    SpawnedCoin.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.Range(-100, -40), Random.Range(-20, -50), 0));
                }
                else
                {
                    SpawnedCoin.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.Range(40, 100), Random.Range(-20, -50), 0));
                }
                StartCoroutine(coinShake(SpawnedCoin));
            }
        }
    }

    /// <summary>
    /// The smallest number of a new ball grows with the score, fire power and stage. For example,
    /// score 100, power 40 and stage 6 gives ceil(2 + 10 + 2) = 14. In events the power and stage
    /// terms are halved.
    /// </summary>
    public float GetMinBallNumber()
    {
        // Both inputs are read from SaveData on every call, so the result follows the saved power
        // and stage as soon as they change.
        float firePower = SaveData.GetInstance().GetFirePower();
        float stageLv = SaveData.GetInstance().GetCurrentLevel();

        if (GameData.GetInstance().IsEvent)
        {
            return Mathf.Ceil(totalScore / 50f + firePower / 4f / 2f + stageLv / 3f / 2f);
        }
        return Mathf.Ceil(totalScore / 50f + firePower / 4f + stageLv / 3f);
    }
    /// <summary>
    /// The largest number of a new ball, and the scale the ball looks are banded against. For
    /// example, score 100, power 30 and stage 6 gives ceil(10 + 10 + 2) = 22. In events the power
    /// and stage terms are halved.
    /// </summary>
    public float GetMaxBallNumber()
    {
        // The score term here is a tenth of the score against a fiftieth in GetMinBallNumber, so
        // the gap between the two grows with the score.
        float firePower = SaveData.GetInstance().GetFirePower();
        float stageLv = SaveData.GetInstance().GetCurrentLevel();

        if (GameData.GetInstance().IsEvent)
        {
            return Mathf.Ceil(totalScore / 10f + firePower / 3f / 2f + stageLv / 3f / 2f);
        }
        return Mathf.Ceil(totalScore / 10f + firePower / 3f + stageLv / 3f);
    }

    /// <summary>
    /// Releases one kinematic ball into physics only when it lies fully inside the screen
    /// horizontally: its x must be more than half its scale away from both edges at plus and minus
    /// ScreenHalfWidth. Balls still partly outside stay kinematic and are checked again on the next
    /// call.
    /// </summary>
    private void setBallGravity(GameObject ballTemp)
    {
        if (ballTemp.transform.position.x < ScreenHalfWidth - ballTemp.transform.localScale.x / 2f)
        {
            if (ballTemp.transform.position.x > -ScreenHalfWidth + ballTemp.transform.localScale.x / 2f)
            {
                
                // Tweens on the ball's transform are killed before physics takes over, so no tween
                // keeps moving it against the rigidbody; a new endless spin is started below.
                DOTween.Kill(ballTemp.transform);
                ballTemp.GetComponent<Rigidbody2D>().isKinematic = false;

                // ThrowDirection 0 pushes left with a counterclockwise spin and 1 pushes right
                // with a clockwise spin; any other value leaves the ball dynamic with no push or
                // spin.
                if (ThrowDirection == 0)
                {
                    ballTemp.GetComponent<Rigidbody2D>().AddForce(new Vector3(-100, 50, 0));
                    ballTemp.transform.DORotate(new Vector3(0, 0, 360), 4, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
                }
                else if (ThrowDirection == 1)
                {
                    ballTemp.GetComponent<Rigidbody2D>().AddForce(new Vector3(100, 50, 0));
                    ballTemp.transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
                }
            }
        }
    }

    /// <summary>
    /// Scans the four ball size tags and hands each still-kinematic ball to setBallGravity,
    /// skipping balls already released. Each call runs four scene-wide tag searches.
    /// </summary>
    private void UpdateBallGravity()
    {
        GameObject[] gridsObjs_s = GameObject.FindGameObjectsWithTag("Ball_s");
        foreach (GameObject ballTemp in gridsObjs_s)
        {
            if (ballTemp != null)
            {
                if (ballTemp.GetComponent<Rigidbody2D>().isKinematic)
                {
                    setBallGravity(ballTemp);
                }
            }
        }

        GameObject[] gridsObjs_m = GameObject.FindGameObjectsWithTag("Ball_m");
        foreach (GameObject ballTemp in gridsObjs_m)
        {
            if (ballTemp != null)
            {
                if (ballTemp.GetComponent<Rigidbody2D>().isKinematic)
                {
                    setBallGravity(ballTemp);
                }
            }
        }

        GameObject[] gridsObjs_l = GameObject.FindGameObjectsWithTag("Ball_l");
        foreach (GameObject ballTemp in gridsObjs_l)
        {
            if (ballTemp != null)
            {
                if (ballTemp.GetComponent<Rigidbody2D>().isKinematic)
                {
                    setBallGravity(ballTemp);
                }
            }
        }

        GameObject[] gridsObjs_xl = GameObject.FindGameObjectsWithTag("Ball_xl");
        foreach (GameObject ballTemp in gridsObjs_xl)
        {
            if (ballTemp != null)
            {
                if (ballTemp.GetComponent<Rigidbody2D>().isKinematic)
                {
                    setBallGravity(ballTemp);
                }
            }
        }
    }

    /// <summary>
    /// Fires one volley from just above the player. The saved fire power picks the tier: one shot
    /// below 100, one more shot per further 100 up to four below 400, and five for anything else.
    /// </summary>
    private void Shooting()
    {
        float firePower = SaveData.GetInstance().GetFirePower();
        // The spread time shrinks with the stage and is floored at 7. If fireSpeed were 10, stage
        // 20 would give 8, and stage 40 would give 6, which is held at 7. Tween durations are this
        // value times 0.0008, or 0.0005 in the first and last tiers, so 7 gives about 5.6
        // milliseconds.
        float shootTime = fireSpeed - SaveData.GetInstance().GetCurrentLevel() / 10f;

        if(shootTime <= 7)
        {
            shootTime = 7;
        }

        float gap = 0.1f;

        int playerSkin = SaveData.GetInstance().GetPlayerSkin();

        if (firePower >= 0 && firePower < 100)
        {
            // Every shot starts centered above the player: half the player's height plus half the
            // shot prefab's height plus gap, and 0.1 further in z. The single shot only narrows to
            // 0.4 wide and flies straight up at 10 units per second.
            GameObject fireTemp = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            fireTemp.transform.DOScaleX(0.4f, shootTime * 0.0005f);
            fireTemp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);

        }
        else if (firePower >= 100 && firePower < 200)
        {
            GameObject fireTemp = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp1 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);

            // The shots spawn at one point; DOMoveX then spreads them sideways to fixed offsets
            // from the player's x, here 0.06 either side, while the rigidbody carries them up, so
            // the volley fans out almost at once.
            fireTemp.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp.transform.DOMoveX(transform.position.x - 0.06f, shootTime * 0.0008f);

            fireTemp1.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp1.transform.DOMoveX(transform.position.x + 0.06f, shootTime * 0.0008f);

            fireTemp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp1.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
        }
        else if (firePower >= 200 && firePower < 300)
        {
            // Three shots: one stays centered and the others move to 0.11 either side.
            GameObject fireTemp = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp1 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp2 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);

            fireTemp.transform.DOScaleX(0.4f, shootTime * 0.0008f);

            fireTemp1.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp1.transform.DOMoveX(transform.position.x - 0.11f, shootTime * 0.0008f);

            fireTemp2.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp2.transform.DOMoveX(transform.position.x + 0.11f, shootTime * 0.0008f);

            fireTemp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp1.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
        }
        else if (firePower >= 300 && firePower < 400)
        {
            // Four shots at 0.06 and 0.17 either side, leaving the center empty.
            GameObject fireTemp = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp1 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp2 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp3 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);

            fireTemp.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp.transform.DOMoveX(transform.position.x - 0.06f, shootTime * 0.0008f);

            fireTemp1.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp1.transform.DOMoveX(transform.position.x - 0.17f, shootTime * 0.0008f);

            fireTemp2.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp2.transform.DOMoveX(transform.position.x + 0.06f, shootTime * 0.0008f);

            fireTemp3.transform.DOScaleX(0.4f, shootTime * 0.0008f);
            fireTemp3.transform.DOMoveX(transform.position.x + 0.17f, shootTime * 0.0008f);

            fireTemp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp1.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
        }
        else
        {
            // Five shots at the center and at 0.1 and 0.2 either side. They narrow to 0.35 instead
            // of 0.4 and spread faster, with the 0.0005 factor.
            GameObject fireTemp = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp1 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp2 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp3 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);
            GameObject fireTemp4 = Instantiate(fires[playerSkin], new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 2 + fires[playerSkin].transform.localScale.y / 2 + gap, transform.position.z + 0.1f), transform.rotation);

            fireTemp.transform.DOScaleX(0.35f, shootTime * 0.0005f);

            fireTemp1.transform.DOScaleX(0.35f, shootTime * 0.0005f);
            fireTemp1.transform.DOMoveX(transform.position.x - 0.1f, shootTime * 0.0005f);

            fireTemp2.transform.DOScaleX(0.35f, shootTime * 0.0005f);
            fireTemp2.transform.DOMoveX(transform.position.x - 0.2f, shootTime * 0.0005f);

            fireTemp3.transform.DOScaleX(0.35f, shootTime * 0.0005f);
            fireTemp3.transform.DOMoveX(transform.position.x + 0.1f, shootTime * 0.0005f);

            fireTemp4.transform.DOScaleX(0.35f, shootTime * 0.0005f);
            fireTemp4.transform.DOMoveX(transform.position.x + 0.2f, shootTime * 0.0005f);

            fireTemp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp1.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
            fireTemp4.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
        }
        // The aura effect is placed two thirds of the player's height above its center, once per
        // volley whatever the tier.
        ParticleManager.Instance.makeAura(new Vector3(transform.position.x, transform.position.y + transform.localScale.y / 3 * 2, transform.position.z));
    }
}
