/*
 * Drives one bonus-level button in a menu. Initialize reads the three public flags to set the
 * lock, new and finished visuals, so the flags must be set before it is called. Update plays a
 * short squash-and-stretch after a click and bobs the new icon, and OnClick selects the button
 * through BonusMenuController. Awake caches the starting scale, the icon position and the panel
 * image that selection tints.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusLevelButton : MonoBehaviour 
{
	// General properties
	[Header("General")]
	public AnimationCurve animationCurve;

	public Image worldIcon;
	public Image lockIcon;
	public Image checkMark;
	public Text title;
	public ParticleSystem finishedPS;

	// New icon properties
	[Header("New Icon")]
	public Image newIcon;
	public AnimationCurve newIconXAnimationCurve;
	public AnimationCurve newIconYAnimationCurve;

	// Internal system
	[HideInInspector]
	public bool isLocked = true;

	[HideInInspector]
	public bool isFinished = false;

	[HideInInspector]
	public bool isNew = false;

	bool isSelected = false;

	// Internal system - animation
	float animationTimer = 1f;
	/// <summary>
	/// The timer starts at 1 so the scale animation stays idle until OnClick resets it to 0; at 3.5
	/// per second a run lasts about 0.29 seconds.
	/// </summary>
	float animationSpeed = 3.5f;

	Vector3 currentScale;
	Vector2 currentNewIconPosition;
	Vector2 initialNewIconPosition;

	// Internal system - UI toggle
	Color defaultColor = new Color(0.66f, 0.82f, 1f, 1f);
	Color selectedColor = new Color(1f, 0.82f, 0.66f, 1f);
	Image panelImage;

	void Awake()
	{
		currentScale = transform.localScale;
		currentNewIconPosition = initialNewIconPosition = ((RectTransform)newIcon.transform).anchoredPosition;

		panelImage = GetComponent<Image>();
	}

	void Update()
	{
		// Scale buttons animation
		if (animationTimer < 1f)
		{
			animationTimer += Time.deltaTime * animationSpeed;

			// X grows and Y shrinks by the same curve value, so a value of 0.2 gives a scale of
			// 1.2 by 0.8, while Z keeps the value cached in Awake.
			currentScale.x = 1f + animationCurve.Evaluate(animationTimer);
			currentScale.y = 1f - animationCurve.Evaluate(animationTimer);

			transform.localScale = currentScale;
		}

		// New icon animation
		if (isNew == true)
		{
			// The offset follows Time.time rather than a per-button timer and is scaled by 5
			// before being added to the starting position.
			currentNewIconPosition.x = newIconXAnimationCurve.Evaluate(Time.time * 1.5f);
			currentNewIconPosition.y = newIconYAnimationCurve.Evaluate(Time.time * 1.5f);

			((RectTransform)newIcon.transform).anchoredPosition = (initialNewIconPosition + currentNewIconPosition * 5f);
		}
	}

	/// <summary>
	/// A button that is new but locked leaves the new icon in whatever state the scene gave it.
	/// </summary>
	public void Initialize() 
	{
		// Toggle new icon 
		if (isNew == false)
			newIcon.gameObject.SetActive(false);
		else if (isLocked == false)
			newIcon.gameObject.SetActive(true);

		// Toggle lock icon
		if (isLocked == true)
		{
			lockIcon.gameObject.SetActive(true);

			worldIcon.color = new Color(0.47f, 0.47f, 0.47f, 1f);
		}
		else
		{
			lockIcon.gameObject.SetActive(false);

			worldIcon.color = Color.white;
		}

		// Toggle finished icon
		if (isFinished == true)
		{
			checkMark.gameObject.SetActive(true);
			finishedPS.Play();
		}
		else
		{
			checkMark.gameObject.SetActive(false);
		}
	}

	// Events
	public void OnClick()
	{
		if (isLocked == false)
		{
			animationTimer = 0;
			// OnSelected only runs if isSelected is still false once DeselectAllItems has
			// returned.
			BonusMenuController.instance.DeselectAllItems();

			if (isSelected == false)
				OnSelected();

			ToggleSelection(true);
		}
	}

	// Toggle UI elements
	public void ToggleSelection(bool b)
	{
		if (b == true)
			panelImage.color = selectedColor;
		else
			panelImage.color = defaultColor;

		isSelected = b;
	}

	public void ToggleFinishedPS(bool b)
	{
		// Playing needs the finished flag, but stopping does not.
		if (b == true && isFinished == true)
			finishedPS.Play();

		if (b == false)
			finishedPS.Stop();
	}

	void OnSelected()
	{
		BonusMenuController.instance.OnElementSelected(this);
	}
}
