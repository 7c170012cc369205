/*
 * Plays the game's sound effects through one AudioSource on the same object, reached by other code
 * through the static Instance. Each public Play method starts a coroutine that waits one frame and
 * then plays its clip with PlayOneShot. The death sound also vibrates twice, half a second apart.
 * Mute and Unmute set the source volume to 0 or 1, and Start applies the saved audio setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip coin_audio, die_audio, hit_audio, explore_audio, shot_audio, upgrade_audio,coin_hit,record_audio,collect_audio;

    public static AudioManager Instance { get; set; }
   

    /// <summary>
    /// PlayOneShot lets clips overlap on this single source instead of cutting each other off.
    /// </summary>
    private AudioSource audioSource;

    private void Awake()
    {
        // Each Awake overwrites Instance, so if several AudioManagers exist, the one that woke
        // last is used.
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The source is only set here, so Mute or Unmute called before Start acts on a null
        // source. The saved sound setting is applied as soon as the source is had.
        audioSource = GetComponent<AudioSource>();
        if (!SaveData.GetInstance().IsAudioOn())
        {
            Mute();
        }
    }

    public void Unmute()
    {
        audioSource.volume = 1;
    }

    public void Mute()
    {
        audioSource.volume = 0;
    }

    public void PlayShotAudio()
    {
        StartCoroutine(shotAudioIE());
    }

    public void PlayDieAudio()
    {
        StartCoroutine(dieAudioIE());
    }

    public void PlayCoinAudio()
    {
        StartCoroutine(coinAudioIE());
    }

    public void PlayHitAudio()
    {
        StartCoroutine(hitAudioIE());
    }

    public void PlayExploreAudio()
    {
        StartCoroutine(exploreAudioIE());
    }

    public void PlayUpgradeAudio()
    {
        StartCoroutine(upgradeAudioIE());
    }

    public void PlayCoinHitAudio()
    {
        StartCoroutine(coinHitAudioIE());
    }

    public void PlayRecordAudio()
    {
        StartCoroutine(recordAudioIE());
    }

    public void PlayCollectAudio()
    {
        
        StartCoroutine(collectAudioIE());
    }

    IEnumerator collectAudioIE()
    {
        // The clip sounds one frame after the call. If this object is disabled or destroyed first,
        // the coroutine stops and nothing plays.
        yield return null;
        audioSource.PlayOneShot(collect_audio);
        
    }

    IEnumerator recordAudioIE()
    {
        yield return null;
        audioSource.PlayOneShot(record_audio);
       
    }

    IEnumerator coinHitAudioIE()
    {
        yield return null;
        audioSource.PlayOneShot(coin_hit);
    }

    IEnumerator shotAudioIE()
    {
        yield return null;
        audioSource.PlayOneShot(shot_audio);
    }

    IEnumerator dieAudioIE()
    {
        yield return null;
        audioSource.PlayOneShot(die_audio);
        Vibrate();
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the second vibration does
        // not happen until time resumes.
        yield return new WaitForSeconds(.5f);
        Vibrate();
    }

    IEnumerator coinAudioIE()
    {
        
        yield return null;
        audioSource.PlayOneShot(coin_audio);
       
    }

    IEnumerator hitAudioIE()
    {
        yield return null;
        audioSource.PlayOneShot(hit_audio);
        
    }

    IEnumerator exploreAudioIE()
    {
        yield return null;
        audioSource.PlayOneShot(explore_audio);
        
    }

    IEnumerator upgradeAudioIE()
    {
        yield return null;
        audioSource.PlayOneShot(upgrade_audio);
       
    }

    public void Vibrate()
    {
        // The saved setting is read on every call, so a change to it applies to the next
        // vibration.
        if (SaveData.GetInstance().IsVibrateOn())
        {
            Handheld.Vibrate();
            Debug.Log("Vib Play");
        }
    }
}
