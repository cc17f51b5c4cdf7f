using UnityEngine;

/// <summary>
/// The player's volumes read straight from the ES2 file "settings", for scripts that run before any
/// SettingsManager can be relied on. A missing tag reads as a new player's value: 1.
/// </summary>
public static class GameSettings
{
	public static float GetMusicVolume()
	{
		return LoadFloat("settings?tag=musicVolume", 1f);
	}

	public static float GetEffectsVolume()
	{
		return LoadFloat("settings?tag=effectsVolume", 1f);
	}

	static float LoadFloat(string path, float defaultValue)
	{
		if (ES2.Exists(path))
		{
			return ES2.Load<float>(path);
		}
		return defaultValue;
	}
}
