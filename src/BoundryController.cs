/*
 * Handles objects entering this 2D trigger: balls tagged in four sizes lose points, get a new
 * scale and sprite, and then either show their new count or pop. Each ball hit destroys this
 * object, adds score to the PlayerController on the object named "Player", and reads fire power
 * and skin from SaveData. Popping updates counters in GameData and SaveData, and larger balls ask
 * the PlayerController to split them. GameData's last pop and split positions stop the same spot
 * from being handled twice. PointerUiChecker is a separate singleton that tests whether a pointer
 * or screen point lies over UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;
using System.Collections.Generic;

public class BoundryController : MonoBehaviour
{

	/// <summary>
	/// Objects tagged "fire" are ignored, and tags that are not one of the four ball sizes do
	/// nothing.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll)
	{
		Vector3 _position = coll.gameObject.transform.position;
		if (coll.gameObject.tag == "fire")
		{

		}
		else if (coll.gameObject.tag == "Ball_s" ||
				coll.gameObject.tag == "Ball_m" ||
				coll.gameObject.tag == "Ball_l" ||
				coll.gameObject.tag == "Ball_xl")
		{
			GameObject player = GameObject.Find("Player");
			// Destroy is deferred to the end of the frame, so the rest of this method still runs
			// for this hit.
			Destroy(gameObject);
			TextMeshPro _Tmpro = coll.gameObject.GetComponentInChildren<TextMeshPro>();

			// Fire power is scaled into a per-hit amount and rounded up with Ceil, both for score
			// and for damage. For example, a fire power of 120 gives 2.4, which becomes 3.
			float _multiplier = SaveData.GetInstance().GetFirePower() / 50f;
			if (player)
			{
				player.GetComponent<PlayerController>().AddScore(1 * Mathf.Ceil(_multiplier));
			}

			//残り数を減らす
			int _value = int.Parse(coll.gameObject.GetComponent<Text>().text);
			// The ball stores its count as text on a Text component. int.Parse throws if that text
			// is not a whole number. A count of 10 with multiplier 3 leaves 7.
			float _remaining = _value - 1 * Mathf.Ceil(_multiplier);

			int _mode = SaveData.GetInstance().GetSkin();
			// Skins 8, 9 and 12 use a smaller scale for every size. A duration of 0.001 seconds
			// makes each DOScale act as an immediate resize.
			if (_mode == 8 ||
					_mode == 9 ||
					_mode == 12)
			{
				if (coll.gameObject.tag == "Ball_s")
				{
					coll.gameObject.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.001f);
				}
				else if (coll.gameObject.tag == "Ball_m")
				{
					coll.gameObject.transform.DOScale(new Vector3(0.95f, 0.95f, 0.95f), 0.001f);
				}
				else if (coll.gameObject.tag == "Ball_l")
				{
					coll.gameObject.transform.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.001f);
				}
				else if (coll.gameObject.tag == "Ball_xl")
				{
					coll.gameObject.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.001f);
				}
			}
			else
			{
				if (coll.gameObject.tag == "Ball_s")
				{
					coll.gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.001f);
				}
				else if (coll.gameObject.tag == "Ball_m")
				{
					coll.gameObject.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.001f);
				}
				else if (coll.gameObject.tag == "Ball_l")
				{
					coll.gameObject.transform.DOScale(new Vector3(1.45f, 1.45f, 1.45f), 0.001f);
				}
				else if (coll.gameObject.tag == "Ball_xl")
				{
					coll.gameObject.transform.DOScale(new Vector3(1.7f, 1.7f, 1.7f), 0.001f);
				}
			}

			// The short shake starts after a delay equal to its own duration.
			coll.gameObject.transform.DOShakeScale(0.012f, 0.12f, 10, 90, true).SetDelay(0.012f);

			// The maximum ball number sets the colour bands below. The seven sprite arrays must
			// each hold at least seven entries, because indices 0 to 6 are read from every one of
			// them.
			float _life = player.GetComponent<PlayerController>().GetMaxBallNumber();
			Sprite[] _sprites = player.GetComponent<PlayerController>().sprites;
			Sprite[] _sprites1 = player.GetComponent<PlayerController>().sprites1;
			Sprite[] _sprites2 = player.GetComponent<PlayerController>().sprites2;
			Sprite[] _sprites3 = player.GetComponent<PlayerController>().sprites3;
			Sprite[] _sprites4 = player.GetComponent<PlayerController>().sprites4;
			Sprite[] _sprites5 = player.GetComponent<PlayerController>().sprites5;
			Sprite[] _sprites6 = player.GetComponent<PlayerController>().sprites6;
			//パーティクル生成
			Sprite _ballSprite = coll.gameObject.GetComponent<SpriteRenderer>().sprite;
			// The index at which the ball's current sprite appears in any sprite set picks the
			// break particle, scaled by the ball's height. If no set matches, no break particle is
			// made.
			if (_ballSprite == _sprites[0] ||
				_ballSprite == _sprites1[0] ||
				_ballSprite == _sprites2[0] ||
				_ballSprite == _sprites3[0] ||
				_ballSprite == _sprites4[0] ||
				_ballSprite == _sprites5[0] ||
				_ballSprite == _sprites6[0])
			{
				ParticleManager.Instance.CreateBreakParticle(coll.transform.position, 0, coll.transform.localScale.y);
			}
			else if (_ballSprite == _sprites[1] ||
				_ballSprite == _sprites1[1] ||
				_ballSprite == _sprites2[1] ||
				_ballSprite == _sprites3[1] ||
				_ballSprite == _sprites4[1] ||
				_ballSprite == _sprites5[1] ||
				_ballSprite == _sprites6[1])
			{
				ParticleManager.Instance.CreateBreakParticle(coll.transform.position, 1, coll.transform.localScale.y);
			}
			else if (_ballSprite == _sprites[2] ||
				_ballSprite == _sprites1[2] ||
				_ballSprite == _sprites2[2] ||
				_ballSprite == _sprites3[2] ||
				_ballSprite == _sprites4[2] ||
				_ballSprite == _sprites5[2] ||
				_ballSprite == _sprites6[2])
			{
				ParticleManager.Instance.CreateBreakParticle(coll.transform.position, 2, coll.transform.localScale.y);
			}
			else if (_ballSprite == _sprites[3] ||
				_ballSprite == _sprites1[3] ||
				_ballSprite == _sprites2[3] ||
				_ballSprite == _sprites3[3] ||
				_ballSprite == _sprites4[3] ||
				_ballSprite == _sprites5[3] ||
				_ballSprite == _sprites6[3])
			{
				ParticleManager.Instance.CreateBreakParticle(coll.transform.position, 3, coll.transform.localScale.y);
			}
			else if (_ballSprite == _sprites[4] ||
				_ballSprite == _sprites1[4] ||
				_ballSprite == _sprites2[4] ||
				_ballSprite == _sprites3[4] ||
				_ballSprite == _sprites4[4] ||
				_ballSprite == _sprites5[4] ||
				_ballSprite == _sprites6[4])
			{
				ParticleManager.Instance.CreateBreakParticle(coll.transform.position, 4, coll.transform.localScale.y);
			}
			else if (_ballSprite == _sprites[5] ||
				_ballSprite == _sprites1[5] ||
				_ballSprite == _sprites2[5] ||
				_ballSprite == _sprites3[5] ||
				_ballSprite == _sprites4[5] ||
				_ballSprite == _sprites5[5] ||
				_ballSprite == _sprites6[5])
			{
				ParticleManager.Instance.CreateBreakParticle(coll.transform.position, 5, coll.transform.localScale.y);
			}
			else if (_ballSprite == _sprites[6] ||
				_ballSprite == _sprites1[6] ||
				_ballSprite == _sprites2[6] ||
				_ballSprite == _sprites3[6] ||
				_ballSprite == _sprites4[6] ||
				_ballSprite == _sprites5[6] ||
				_ballSprite == _sprites6[6])
			{
				ParticleManager.Instance.CreateBreakParticle(coll.transform.position, 6, coll.transform.localScale.y);
			}

			//残り数に応じて色を変化させる
			int _index = 0;
			// Colour bands are tenths of GetMaxBallNumber: with life 100, remaining 35 falls in
			// (30, 40] and gets index 3, while 75 falls in (60, 80] and gets index 5.
			if (_remaining >= 0
				&& _remaining <= _life / 10)
			{
				_index = 0;
			}
			else if (_remaining > _life / 10
				&& _remaining <= _life / 10 * 2)
			{
				_index = 1;
			}
			else if (_remaining > _life / 10 * 2
				&& _remaining <= _life / 10 * 3)
			{
				_index = 2;
			}
			else if (_remaining > _life / 10 * 3
				&& _remaining <= _life / 10 * 4)
			{
				_index = 3;
			}
			else if (_remaining > _life / 10 * 4
				&& _remaining <= _life / 10 * 6)
			{
				_index = 4;
			}
			else if (_remaining > _life / 10 * 6
				&& _remaining <= _life / 10 * 8)
			{
				_index = 5;
			}
			else if (_remaining > _life / 10 * 8)
			{
				_index = 6;
			}

			//残りが少なければ色は0
			if (_remaining <= 2)
			{
				// Counts of 2 or less always use colour 0. A negative remaining matches no band
				// and also keeps 0.
				_index = 0;
			}

			// Each skin maps to one sprite set, and any skin not listed here uses the default set.
			if (_mode == 8 ||
				_mode == 9 ||
				_mode == 12)
			{
				coll.gameObject.GetComponent<SpriteRenderer>().sprite = _sprites2[_index];
			}
			else if (_mode == 1)
			{
				coll.gameObject.GetComponent<SpriteRenderer>().sprite = _sprites4[_index];
			}
			else if (_mode == 2)
			{
				coll.gameObject.GetComponent<SpriteRenderer>().sprite = _sprites1[_index];
			}
			else if (_mode == 4)
			{
				coll.gameObject.GetComponent<SpriteRenderer>().sprite = _sprites5[_index];
			}
			else if (_mode == 11)
			{
				coll.gameObject.GetComponent<SpriteRenderer>().sprite = _sprites6[_index];
			}
			else if (_mode == 15)
			{
				coll.gameObject.GetComponent<SpriteRenderer>().sprite = _sprites3[_index];
			}
			else
			{
				coll.gameObject.GetComponent<SpriteRenderer>().sprite = _sprites[_index];
			}

			// A ball is popped once its count reaches zero or goes below it.
			if (_remaining <= 0)
			{
				//Ball_sの場合は分裂しない
				if (coll.gameObject.tag == "Ball_s")
				{
					// The smallest size pops without splitting. It always counts toward
					// destroycount and the saved blast total, and toward levelProgress only when
					// the level UI is on.
					Destroy(coll.gameObject);
					//　カウント処理
					GameData.GetInstance().destroycount++;
					SaveData.GetInstance().AddBlastBallNum(1);
					if (GameData.GetInstance().levelUIEnabled)
					{
						GameData.GetInstance().levelProgress++;
					}

					// Coins and level progress are skipped when a pop happens at the same position
					// as the previous pop, so one pop seen twice pays out once.
					if (GameData.GetInstance().lastPopPosition != _position)
					{
						player.GetComponent<PlayerController>().SpawnCoins(_position);
						if (GameData.GetInstance().levelUIEnabled)
						{
							player.GetComponent<PlayerController>().UpdateLevelProgress();
						}
						GameData.GetInstance().lastPopPosition = _position;
					}

					ParticleManager.Instance.CreateParticle(_position, 0);

					AudioManager.Instance.PlayExploreAudio();
				}
				else if (player)
				{
					//m,l,xlの場合 ブロックまわりにボールをだす
					int _type = 0;
					// The type matches the size: m is 1, l is 2, xl is 3. It is passed to both the
					// splitting call and the pop particle.
					if (coll.gameObject.tag == "Ball_m")
					{
						_type = 1;
					}
					else if (coll.gameObject.tag == "Ball_l")
					{
						_type = 2;
					}
					else if (coll.gameObject.tag == "Ball_xl")
					{
						_type = 3;
					}

					// The split count is read from a child TextMesh, not from the TextMeshPro
					// label updated below.
					string _text = coll.gameObject.GetComponentInChildren<TextMesh>().text;

					// Only when the position differs from the last split is the split started and
					// the ball destroyed here. The counters, particle and sound below run either
					// way.
					if (coll.gameObject != null && GameData.GetInstance().lastSplitPosition != _position)
					{
						player.GetComponent<PlayerController>().StartSeparateBalls(_text, _position, _type);
						GameData.GetInstance().lastSplitPosition = _position;
						Destroy(coll.gameObject);
					}
					//カウント処理
					GameData.GetInstance().destroycount++;
					SaveData.GetInstance().AddBlastBallNum(1);
					ParticleManager.Instance.CreateParticle(_position, _type);

					AudioManager.Instance.PlayExploreAudio();
				}
			}
			else
			{
				// The remaining value is always whole here, so float ToString gives text such as
				// "7" that int.Parse can read on the next hit.
				coll.gameObject.GetComponent<Text>().text = _remaining.ToString();

				int _unitCount = 0;
				// The label is shortened by dividing by 1000 while the value is above 1000. For
				// example, 2500 becomes 2.5 and shows "2.5K", while exactly 1000 stays "1000".
				while (_remaining > 1000)
				{
					_remaining = _remaining / 1000;
					_unitCount++;
				}
				// If a value is divided twice or more, for example anything above a million,
				// neither branch runs and the label keeps its previous text.
				if (_unitCount == 0)
				{
					_Tmpro.text = _remaining.ToString();
				}
				else if (_unitCount == 1)
				{
					_Tmpro.text = _remaining.ToString("f1") + "K";
				}
			}


		}
	}
}

/// <summary>
/// The single instance is created eagerly in a static field and has no state. Each overload tests
/// the current EventSystem.
/// </summary>
public class PointerUiChecker
{
	//シングルトンインスタンス
	public static PointerUiChecker Instance = new PointerUiChecker();

	//ポインターID 指定でのUGUIタッチ検知
	public bool IsPointerOverUi(int pointerId)
	{
		// Passes the pointer or touch id straight to the EventSystem check.
		return EventSystem.current.IsPointerOverGameObject(pointerId);
	}

	//スクリーン座標指定でのUGUIタッチ検知
	public bool IsPointerOverUi(Vector2 vec)
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);

		eventData.position = vec;

		List<RaycastResult> result = new List<RaycastResult>();
		// RaycastAll asks every active raycaster, so any hit at this screen point counts as being
		// over UI.
		EventSystem.current.RaycastAll(eventData, result);

		return result.Count > 0;
	}

	//スクリーン座標指定でのタッチ検知 （Canvas で指定）
	public bool IsPointerOverUi(Canvas canvas, Vector2 firstTouchPos)
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current)
		{
			position = firstTouchPos
		};

		// Only this canvas's GraphicRaycaster is tested. The canvas must have that component, or
		// gr is null and the call below throws.
		GraphicRaycaster gr = canvas.gameObject.GetComponent<GraphicRaycaster>();

		List<RaycastResult> results = new List<RaycastResult>();

		// Returns true when any graphic on this canvas lies under the position.
		gr.Raycast(eventData, results);

		return results.Count > 0;
	}
}
