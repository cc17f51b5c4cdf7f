using UnityEngine;

/// <summary>
/// The player's settings for the scene, read once in Awake from the ES2 file "settings". A missing
/// tag reads as a new player's value: volumes 1, music attenuation off, pause on hit on.
/// </summary>
public class SettingsManager : MonoBehaviour
{
	float effectsVolume;
	bool musicAttenuationMode;
	bool pauseObjects;

	public static SettingsManager instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;

		effectsVolume = GameSettings.GetEffectsVolume();
		musicAttenuationMode = LoadBool("settings?tag=musicAttenuation", false);
		pauseObjects = LoadBool("settings?tag=pauseObjects", true);
	}

	public float GetEffectsVolume()
	{
		return effectsVolume;
	}

	/// <summary>
	/// True: the music is silenced while bells ring; false: it is only turned down.
	/// </summary>
	public bool GetMusicAttenuationMode()
	{
		return musicAttenuationMode;
	}

	/// <summary>
	/// Whether a hit pauses the board briefly.
	/// </summary>
	public bool GetPauseObjects()
	{
		return pauseObjects;
	}

	static bool LoadBool(string path, bool defaultValue)
	{
		if (ES2.Exists(path))
		{
			return ES2.Load<bool>(path);
		}
		return defaultValue;
	}
}
