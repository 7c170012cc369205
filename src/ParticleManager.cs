using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays the game's particle effects. Each one-shot effect is a prefab made at its point and
/// destroyed when its time is up; the achievement and sakura effects are one scene object each,
/// started, moved and stopped.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public GameObject hitParticle, recordParticle, coinEarningParticle, auraParticle;
    // Break effects by ball colour (0-6), pop and level-up effects by ball size (0-3).
    public GameObject[] breakParticles, popParticles, levelUpParticles;
    public GameObject achievementParticle, sakuraParticle;
    public float lifeTime = 1f;

    public static ParticleManager Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    public void showHitParticle(Vector3 point)
    {
        Play(hitParticle, point, 1f);
    }

    public void CreateBreakParticle(Vector3 pos, int colour, float scale)
    {
        Play(breakParticles[colour], pos, scale);
    }

    public void CreateParticle(Vector3 pos, int size)
    {
        Play(popParticles[size], pos, 1f);
    }

    public void BallLevelUpParticle(Vector3 pos, int size)
    {
        Play(levelUpParticles[size], pos, 1f);
    }

    public void playNewRecordParticle(Vector3 pos)
    {
        Play(recordParticle, pos, 1f);
    }

    /// <summary>Coins rain from the top of the screen.</summary>
    public void coinearningParticle(float topY)
    {
        Play(coinEarningParticle, new Vector3(0, topY, 0), 1f);
    }

    public void makeAura(Vector3 pos)
    {
        Play(auraParticle, pos, 1f);
    }

    /// <summary>Starts the achievement effect and moves it onto the target.</summary>
    public void particleMove(Vector3 target)
    {
        achievementParticle.SetActive(true);
        achievementParticle.transform.DOMove(new Vector3(target.x, target.y, achievementParticle.transform.position.z), 0.5f);
    }

    public void disableParticle()
    {
        achievementParticle.SetActive(false);
    }

    /// <summary>Petals fall from the top of the screen until stopped.</summary>
    public void SakuraParticleAnimation(float topY)
    {
        sakuraParticle.transform.position = new Vector3(0, topY, sakuraParticle.transform.position.z);
        sakuraParticle.SetActive(true);
    }

    public void StopSakuraParticleAnimation()
    {
        sakuraParticle.SetActive(false);
    }

    private void Play(GameObject prefab, Vector3 pos, float scale)
    {
        GameObject effect = Instantiate(prefab, pos, Quaternion.identity);
        effect.transform.localScale = prefab.transform.localScale * scale;
        Destroy(effect, lifeTime);
    }
}
