using UnityEngine;

/// <summary>
/// The in-game menu: the play buttons shown once the pattern has been rung, and the "next" button
/// that invites a tap.
/// </summary>
public class IngameMenuController : MonoBehaviour
{
	/// <summary>
	/// The in-game buttons (pattern, skip); inactive in the scene until the first pattern is shown.
	/// </summary>
	public GameObject ingameButtons;
	/// <summary>
	/// Inactive in the scene until a tap is awaited.
	/// </summary>
	public GameObject nextButton;

	public static IngameMenuController instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;
	}

	public void ShowFirstLevel()
	{
		ingameButtons.SetActive(true);
	}

	public void HideFirstLevel()
	{
		ingameButtons.SetActive(false);
	}

	public void ShowNextButton()
	{
		nextButton.SetActive(true);
	}

	public void HideNextButton()
	{
		nextButton.SetActive(false);
	}
}
