using UnityEngine;

/// <summary>
/// The music of a world (or of the intro), scaled by the player's music volume and faded in Update,
/// and the named sound effects played at the effects volume.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public AudioSource music;
	/// <summary>
	/// Theme of the world's last flight, started once by WorldWrapped. Optional.
	/// </summary>
	public AudioSource finalTheme;
	/// <summary>
	/// Sounds for PlaySound, found by their object's name ("level win", "level error").
	/// </summary>
	public AudioSource[] sounds;
	/// <summary>
	/// Worlds start their music by themselves; the intro waits for StartBGM.
	/// </summary>
	public bool playOnStart = true;

	public static MusicManager instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Part of the full volume kept while the board is played.
	/// </summary>
	float gameplayVolumeFactor = 0.3f;
	/// <summary>
	/// Seconds of silence after a blind click before the music comes back.
	/// </summary>
	double blindSilenceDuration = 1.0;

	float fullVolume;
	float finalThemeFullVolume;
	float currentVolume;
	float targetVolume;
	/// <summary>
	/// Volume units per second.
	/// </summary>
	float volumeVariationSpeed = 1f;

	float effectsVolume;
	float[] soundsStartVolumes;

	bool worldWrapped;

	Timer blindTimer;
	float volumeAfterBlindSilence;

	void Awake()
	{
		instance = this;

		float musicVolume = GameSettings.GetMusicVolume();
		effectsVolume = GameSettings.GetEffectsVolume();

		// The inspector volumes are the base, scaled by the player's settings.
		fullVolume = music.volume * musicVolume;
		if (finalTheme != null)
		{
			finalThemeFullVolume = finalTheme.volume * musicVolume;
		}
		music.volume = currentVolume = targetVolume = fullVolume;

		soundsStartVolumes = new float[sounds.Length];
		for (int i = 0; i < sounds.Length; i++)
		{
			soundsStartVolumes[i] = sounds[i].volume;
		}

		blindTimer = new Timer();
	}

	void Start()
	{
		if (playOnStart)
		{
			StartBGM();
		}
	}

	void Update()
	{
		if (blindTimer.running && blindTimer.GetElapsedTimeSecs() > blindSilenceDuration)
		{
			blindTimer.Stop();
			FadeTo(volumeAfterBlindSilence, 1f);
		}

		if (targetVolume > currentVolume)
		{
			currentVolume += Time.deltaTime * volumeVariationSpeed;
			if (targetVolume < currentVolume)
			{
				currentVolume = targetVolume;
			}
			music.volume = currentVolume;
		}
		else if (targetVolume < currentVolume)
		{
			currentVolume -= Time.deltaTime * volumeVariationSpeed;
			if (targetVolume > currentVolume)
			{
				currentVolume = targetVolume;
			}
			music.volume = currentVolume;
		}
	}

	void FadeTo(float volume, float speed)
	{
		targetVolume = volume;
		volumeVariationSpeed = speed;
	}

	public void StartBGM()
	{
		if (!music.isPlaying)
		{
			music.Play();
		}
	}

	public void SilenceVolume(float speed)
	{
		blindTimer.Stop();
		FadeTo(0f, speed);
	}

	public void ReleaseVolume(float speed)
	{
		blindTimer.Stop();
		FadeTo(fullVolume, speed);
	}

	public void SuppressVolumeDuringGameplay()
	{
		blindTimer.Stop();
		FadeTo(fullVolume * gameplayVolumeFactor, 1f);
	}

	/// <summary>
	/// Silences the music at once so a blind click's bell is heard, then Update brings back the
	/// level it was heading for.
	/// </summary>
	public void SilenceVolumeInBlindMode()
	{
		if (!blindTimer.running)
		{
			volumeAfterBlindSilence = targetVolume;
		}
		music.volume = currentVolume = targetVolume = 0f;
		blindTimer.Start();
	}

	/// <summary>
	/// Called on every frame of the last flight; switches to the final theme the first time only.
	/// </summary>
	public void WorldWrapped()
	{
		if (worldWrapped || finalTheme == null)
		{
			return;
		}
		worldWrapped = true;

		blindTimer.Stop();
		music.Stop();
		music = finalTheme;
		fullVolume = finalThemeFullVolume;
		music.volume = currentVolume = 0f;
		music.Play();
		FadeTo(fullVolume, 0.5f);
	}

	public void PlaySound(string name)
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			if (sounds[i].gameObject.name == name)
			{
				sounds[i].volume = soundsStartVolumes[i] * effectsVolume;
				sounds[i].Play();
				return;
			}
		}
	}
}
