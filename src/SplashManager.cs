/*
 * Runs the settings splash screen: Start reads the saved language and quality choices, falling
 * back to English and the middle quality, applies them, and stores the last unlocked world in
 * PlayerPrefs. On the first Update the radio groups are set to those indices. SubmitForm saves the
 * radio choices, may wipe save data, and starts a fade that loads the title scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SplashManager : MonoBehaviour
{
	public CanvasGroup canvasGroup;

	public RadioGroup languageButtons;
	public RadioGroup qualityButtons;

	public Toggle resetToggle;

	public Text resetText, submitText, qualityText1, qualityText2, qualityText3, qualityLabel;
	
	private bool fadeCanvas;
	private float currentCanvasAlpha = 1.0f;

	private bool radioButtonsSet;

	private int languageIndex;
	private int qualityIndex;

	void Start ()
	{
		if (ES2.Exists("settings?tag=language"))
		{
			languageIndex = ES2.Load<int>("settings?tag=language");
		}
		else
		{
			languageIndex = 0;
		}

		if (languageIndex == 0)
		{
			TranslateEnglish();
		}
		else
		{
			TranslateFrench();
		}

		if (ES2.Exists("settings?tag=quality"))
		{
			qualityIndex = ES2.Load<int>("settings?tag=quality");
		}
		else
		{
			qualityIndex = 1;
		}

		ChangeQuality(qualityIndex);

		//determines last world reached
		if (ES2.Exists("save?tag=worldsUnlock"))
		{
			bool[] worldsUnlock = ES2.LoadArray<bool>("save?tag=worldsUnlock");
			// Example: unlock flags true, true, false, true give world 1, the world before the
			// first locked one; if all are true it is the last index; index 0 is never checked.
			int selectedWorld = worldsUnlock.Length - 1;
			for (int i = 1 ; i < worldsUnlock.Length ; i++)
			{
				//niveau non débloqué
				if (!worldsUnlock[i])
				{
					selectedWorld = i-1;
					break;
				}
			}
			PlayerPrefs.SetInt("selectedWorld", selectedWorld);
		}
		else
		{
			PlayerPrefs.SetInt("selectedWorld", 0);
		}
	}

	void Update()
	{
		// Runs once, after Start has loaded both indices.
		if (!radioButtonsSet)
		{
			languageButtons.SetCurrentIndex(languageIndex);
			qualityButtons.SetCurrentIndex(qualityIndex);

			radioButtonsSet = true;
		}

		if (fadeCanvas)
		{
			// At 1.5 per second alpha goes from 1 to -0.5 in one second, so the scene loads about
			// a third of a second after the canvas reaches zero.
			currentCanvasAlpha -= Time.deltaTime * 1.5f;
			canvasGroup.alpha = currentCanvasAlpha;

			if (currentCanvasAlpha <= -0.5f)
			{
				Destroy(this);
				Application.LoadLevel("titre");
			}
		}
	}

	public void SubmitForm()
	{
		ES2.Save(languageButtons.GetCurrentIndex(), "settings?tag=language");
		ES2.Save(qualityButtons.GetCurrentIndex(), "settings?tag=quality");

		ChangeQuality(qualityButtons.GetCurrentIndex());

		if (resetToggle.isOn)
		{
			ES2.Delete("save");
			// Along with the wiped save, the world selection returns to the first world.
			PlayerPrefs.SetInt("selectedWorld", 0);
		}

		fadeCanvas = true;
	}

	public void TranslateFrench()
	{
		resetText.text = "Réinitialiser les données";
		submitText.text = "Valider";
		qualityText1.text = "Moyenne";
		qualityText2 .text= "Élevée";
		qualityText3.text = "A-bu-sée";
		qualityLabel.text = "Qualité :";
	}

	public void TranslateEnglish()
	{
		resetText.text = "Reset all save data";
		submitText.text = "Start";
		qualityText1.text = "Average";
		qualityText2 .text= "High";
		qualityText3.text = "Damn son !";
		qualityLabel.text = "Quality :";
	}

	public void ChangeQuality(int index)
	{
		int qualityLevel;

		// Index 0 maps to quality level 3, 1 to 4, and any other value to 5.
		if (index == 0)
		{
			qualityLevel = 3;
		}
		else if (index == 1)
		{
			qualityLevel = 4;
		}
		else
		{
			qualityLevel = 5;
		}
		
		QualitySettings.SetQualityLevel(qualityLevel, true);
	}
}

[System.Serializable]
public class TranslatableText
{
	public Text textComponent;
	public string translation_french, translation_english;

	public TranslatableText(string french, string english)
	{
		translation_french = french;
		translation_english = english;
	}
}
