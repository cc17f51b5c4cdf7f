/*
 * Keeps a fixed French and English text for each menu label and world name, and returns one of the
 * two according to a flag that Awake reads once from the settings file. Each public getter hands
 * one fixed pair to Translate, while world names are picked by index. Menus reach it through
 * instance, which is null until this Awake has run.
 */
using UnityEngine;

/// <summary>
/// Texts of the menus in the language saved by the settings form (0 English, 1 French; English
/// when unset). Callers add the numbers themselves.
/// </summary>
public class Translator : MonoBehaviour
{
	private bool isFrench;

	private TranslatableText levelText = new TranslatableText("Niveau", "Level");
	private TranslatableText startButtonIntroduction = new TranslatableText("Voir l'introduction", "Watch the introduction");
	private TranslatableText startButtonText1 = new TranslatableText("Commencer", "Start");
	private TranslatableText startButtonText2 = new TranslatableText("Jouer le niveau", "Play level");
	private TranslatableText worldIndexText = new TranslatableText("Monde", "World");
	private TranslatableText bonusWorldIndexText = new TranslatableText("Bonus", "Bonus");
	private TranslatableText bonusTitle = new TranslatableText("Mondes bonus", "Bonus worlds");

	// 0 is the introduction, then the eight main worlds in order.
	private TranslatableText[] worldNames =
	{
		new TranslatableText("Introduction", "Introduction"),
		new TranslatableText("Les Rives", "The Shores"),
		new TranslatableText("Le Temple", "The Temple"),
		new TranslatableText("36e Dessous", "Rock Bottom"),
		new TranslatableText("Choco", "Choco"),
		new TranslatableText("Les Abysses", "The Abyss"),
		new TranslatableText("Hiver", "Winter"),
		new TranslatableText("Étoiles", "Stars"),
		new TranslatableText("Crépuscule", "Twilight")
	};

	public static Translator instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;

		// Same reading as SplashManager: 0 or no save is English, anything else French.
		if (ES2.Exists("settings?tag=language"))
		{
			isFrench = ES2.Load<int>("settings?tag=language") != 0;
		}
	}

	public string GetTranslation_GameplayMenu_LevelText()
	{
		return Translate(levelText);
	}

	public string GetTranslation_WorldChoiceMenu_StartButtonIntroduction()
	{
		return Translate(startButtonIntroduction);
	}

	public string GetTranslation_WorldChoiceMenu_StartButtonText1()
	{
		return Translate(startButtonText1);
	}

	public string GetTranslation_WorldChoiceMenu_StartButtonText2()
	{
		return Translate(startButtonText2);
	}

	public string GetTranslation_WorldChoiceMenu_WorldIndexText()
	{
		return Translate(worldIndexText);
	}

	/// <summary>
	/// Index 0 is the introduction and 1 to 8 are the main worlds. A main world's save index s (0
	/// for the shores) is therefore asked for as s + 1. Any index outside 0 to 8 makes the array
	/// access throw IndexOutOfRangeException.
	/// </summary>
	public string GetTranslation_WorldNames(int index)
	{
		return Translate(worldNames[index]);
	}

	public string GetTranslation_BonusMenu_WorldIndexText()
	{
		return Translate(bonusWorldIndexText);
	}

	public string GetTranslation_BonusMenu_Title()
	{
		return Translate(bonusTitle);
	}

	private string Translate(TranslatableText text)
	{
		// isFrench is set only in Awake, so this object keeps the language it woke with, even if
		// the saved setting changes later.
		return isFrench ? text.translation_french : text.translation_english;
	}
}
