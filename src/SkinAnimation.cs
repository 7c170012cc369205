using UnityEngine;
using DG.Tweening;

/// <summary>
/// The player's own animations: the eye blink, the shine of skin 2, and the dark screen that
/// covers a background change.
/// </summary>
public class SkinAnimation : MonoBehaviour
{
    public GameObject playerEye, shine, darkScreen;
    public float blinkInterval = 3f;

    public static SkinAnimation Instance { get; set; }

    private float eyeBlinkStartTime;

    private void Awake()
    {
        Instance = this;
    }

    // The player blinks once every blinkInterval seconds, counted from the last blink or reset.
    void Update()
    {
        if (Time.time - eyeBlinkStartTime >= blinkInterval)
        {
            eyeBlinkStartTime = Time.time;
            Sequence blink = DOTween.Sequence();
            blink.Append(playerEye.transform.DOScaleY(0.1f, 0.1f));
            blink.Append(playerEye.transform.DOScaleY(1f, 0.1f));
        }
    }

    public void ResetEyeBlinkStartTime()
    {
        eyeBlinkStartTime = Time.time;
    }

    public void shining()
    {
        // A flash where the ball lands: it shows, pulses up and back, and is hidden again.
        shine.SetActive(true);
        Sequence flash = DOTween.Sequence();
        flash.Append(shine.transform.DOScale(1.3f, 0.15f));
        flash.Append(shine.transform.DOScale(1f, 0.15f));
        flash.AppendCallback(() => shine.SetActive(false));
    }

    /// <summary>After DOTween.PauseAll, the player's own tweens play again from their start.</summary>
    public void SkinAnimationRestart()
    {
        DOTween.Restart(playerEye.transform);
        DOTween.Restart(shine.transform);
        DOTween.Restart(darkScreen.transform);
    }

    /// <summary>The dark screen rises over the scene before a background change.</summary>
    public void DarkScreenGoUp()
    {
        darkScreen.SetActive(true);
        darkScreen.transform.DOScaleY(1f, 0.2f);
    }

    /// <summary>The dark screen falls away after the change.</summary>
    public void DarkScreenGoDown()
    {
        darkScreen.transform.DOScaleY(0f, 0.2f);
    }
}
