/*
 * Plays a button's click response. OnClick plays an optional sound, quiets the music and starts
 * two timers that Update advances. One timer drives a circle image's opacity and scale along two
 * curves until it passes 1. The other waits timeBeforeOverlayClose seconds, then writes default
 * world and level values to PlayerPrefs unless the target is "titre", and asks the overlay to
 * close toward sceneToLoad. Both timers use -1 to mean idle, so Update does nothing until OnClick
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BellButtonEvents : MonoBehaviour
{
    #region Members
    public AudioSource soundEffectSource;

    public Image circleSprite;
    public AnimationCurve circleOpacityAnimation, circleScaleAnimation;

    public OverlayController overlayController;

    /// <summary>
    /// Copy of the circle's starting color; only its alpha is rewritten each frame, so the RGB set
    /// on the image is kept.
    /// </summary>
    private Color currentCircleColor;

    public float animationSpeed = 1f;
    public float timeBeforeOverlayClose = 1f;
    public string sceneToLoad = string.Empty;

    /// <summary>
    /// Curve time scaled by animationSpeed, or -1 when idle; with animationSpeed 2 the curves run
    /// through in about half a second.
    /// </summary>
    private float animationTime = -1f;
    private float timeAfterClick = -1f;
    #endregion

    #region Start & Update
    void Start()
    {
        currentCircleColor = circleSprite.color;

        if (soundEffectSource != null)
        {
            // Multiplies the configured volume by the effects setting once, at Start.
            soundEffectSource.volume *= SettingsManager.instance.GetEffectsVolume();
        }
    }

    void Update()
    {
        if (animationTime >= 0f)
        {
            animationTime += Time.deltaTime * animationSpeed;
            if (animationTime <= 1f)
            {
                currentCircleColor.a = circleOpacityAnimation.Evaluate(animationTime);
                circleSprite.color = currentCircleColor;
                circleSprite.transform.localScale = Vector3.one * circleScaleAnimation.Evaluate(animationTime);
            }
            else
            {
                // Past 1 the curves are no longer sampled, so the circle keeps the values of the
                // last frame at or below 1.
                animationTime = -1f;
            }
        }

        if (timeAfterClick >= 0f)
        {
            timeAfterClick += Time.deltaTime;
            if (timeAfterClick >= timeBeforeOverlayClose)
            {
                // Reset before closing so the close happens once per click.
                timeAfterClick = -1f;

                // Set default values
                if (sceneToLoad != "titre")
                {
                    PlayerPrefs.SetInt("CurrentWorld", 1);
                    PlayerPrefs.SetInt("StartLevel", 0);
                    PlayerPrefs.SetInt("selectedWorld", 1);
                }

                overlayController.Close(sceneToLoad);
            }
        }
    }
    #endregion

    #region Click
    public void OnClick()
    {
        if (soundEffectSource != null)
        {
            soundEffectSource.Play();
        }

        // Setting both timers to 0 restarts the animation and the delay, even if an earlier click
        // is still in progress.
        animationTime = 0f;
        timeAfterClick = 0f;

        // With attenuation mode on the music is silenced with argument 1; otherwise the gameplay
        // suppression is used.
        if (SettingsManager.instance.GetMusicAttenuationMode())
        {
            MusicManager.instance.SilenceVolume(1f);
        }
        else
        {
            MusicManager.instance.SuppressVolumeDuringGameplay();
        }
    }
    #endregion
}
