/*
 * Sets the title audio volumes to their Inspector volume times the player's music or effects level
 * from GameSettings, and publishes itself as the static `instance` for other scripts. Update fades
 * the title theme toward targetVolume at volumeVariationSpeed per second and pauses it when it
 * drops to zero or below. MuteVolume, MuteVolumeNow and ReleaseVolume set that target around an
 * unlock.
 */
using UnityEngine;

public class TitleMusicController : MonoBehaviour {
	public AudioSource titleTheme;
	public AudioSource unlockSE;
	public AudioSource bellAudioSource;
	public AudioSource launchGameAudioSource;
	public AudioSource buttonClick1AudioSource;
	public AudioSource buttonClick2AudioSource;

	public static TitleMusicController instance { get; private set; }

	float targetVolume;
	float initialVolume;
	float currentVolume;
	float volumeVariationSpeed = 1.0f;

	float musicVolume;
	float effectsVolume;

	/// <summary>
	/// Captured in Awake before any scaling, so each settings change multiplies the Inspector
	/// volume rather than an already-scaled value.
	/// </summary>
	float startMusicVolume;
	float startUnlockSEVolume;

	float startBellSoundVolume;
	float startGameLaunchSoundVolume;
	float startButtonClick1SoundVolume;
	float startButtonClick2SoundVolume;


	/// <summary>
	/// While true, UpdateMusicVolume only stores the new level in initialVolume, which
	/// ReleaseVolume later fades up to.
	/// </summary>
	bool isUnlocking = false;

	void Awake () {
		musicVolume = GameSettings.GetMusicVolume ();
		effectsVolume = GameSettings.GetEffectsVolume ();
		instance = this;
		startMusicVolume = titleTheme.volume;
		startUnlockSEVolume = unlockSE.volume;
		startBellSoundVolume = bellAudioSource.volume;
		startGameLaunchSoundVolume = launchGameAudioSource.volume;
		startButtonClick1SoundVolume = buttonClick1AudioSource.volume;
		startButtonClick2SoundVolume = buttonClick2AudioSource.volume;

		titleTheme.volume = initialVolume = currentVolume = targetVolume = startMusicVolume * musicVolume;
	}

	// Update is called once per frame
	void Update () {
		// Steps toward the target and snaps to it if it overshoots. For example, from 0.8 toward
		// -0.8 at speed 1, the volume reaches 0 after about 0.8 seconds, and from then on the
		// theme is paused.
		if (targetVolume > currentVolume) {
			currentVolume += Time.deltaTime * volumeVariationSpeed;
			if (targetVolume < currentVolume) {
				currentVolume = targetVolume;
			}
			titleTheme.volume = currentVolume;
		} else if (targetVolume < currentVolume) {
			currentVolume -= Time.deltaTime * volumeVariationSpeed;
			if (targetVolume > currentVolume) {
				currentVolume = targetVolume;
			}
			titleTheme.volume = currentVolume;
			if (currentVolume <= 0.0f) {
				titleTheme.Pause ();
			}
		}
	}

	public void UpdateMusicVolume(float volume) {
		musicVolume = volume;
		if (!isUnlocking) {
			titleTheme.volume = initialVolume = currentVolume = targetVolume = startMusicVolume * musicVolume;
		} else {
			initialVolume = startMusicVolume * musicVolume;
		}
	}

	public void UpdateEffectsVolume(float volume) {
		effectsVolume = volume;
	}

	public void MuteVolume() {
		// A target below zero makes the fade cross 0, so the pause branch in Update fires.
		targetVolume = -0.8f;
	}

	public void MuteVolumeNow() {
		isUnlocking = true;
		// Current and target are equal here, so Update neither fades nor pauses the theme.
		titleTheme.volume = currentVolume = targetVolume = -0.8f;
	}

	public void ReleaseVolume() {
		isUnlocking = false;
		if (!titleTheme.isPlaying) {
			titleTheme.Play ();
		}
		// Starts playback again if a fade paused it, then fades up to initialVolume, the last
		// level set from settings.
		targetVolume = initialVolume;
	}

	public void PlayUnlockSE() {
		// The effects level is applied at each play, so a change made through UpdateEffectsVolume
		// takes effect on the next play.
		unlockSE.volume = startUnlockSEVolume * effectsVolume;
		unlockSE.Play ();
	}

	public void PlayBellSound() {
		bellAudioSource.volume = startBellSoundVolume * effectsVolume;
		bellAudioSource.Play();
	}

	public void PlayGameLaunchSound() {
		launchGameAudioSource.volume = startGameLaunchSoundVolume * effectsVolume;
		launchGameAudioSource.Play();
	}

	public void PlayButtonClickSound() {
		buttonClick1AudioSource.volume = startButtonClick1SoundVolume * effectsVolume;
		buttonClick1AudioSource.Play ();
	}

	public void PlayButtonClickSoundLow() {
		buttonClick2AudioSource.volume = startButtonClick2SoundVolume * effectsVolume;
		buttonClick2AudioSource.Play ();
	}
}
