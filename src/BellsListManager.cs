using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The row of bell icons of the current pattern: one icon per bell, copied from a template under
/// the row, revealed as the pattern is first rung, lit when its step rings and marked when played
/// right. The bells of a chord are one step.
/// </summary>
public class BellsListManager : MonoBehaviour
{
	/// <summary>
	/// Inactive Image under the row; its parent is the row, its position the row's centre.
	/// </summary>
	public Image bellIconTemplate;

	/// <summary>
	/// Distance between two steps, and between two bells of one chord.
	/// </summary>
	public float stepSpacing = 60f;
	public float chordSpacing = 36f;

	/// <summary>
	/// Alpha of an icon at rest; lit and validated icons are opaque.
	/// </summary>
	public float restAlpha = 0.4f;
	/// <summary>
	/// Light units per second; a lit icon goes back to rest in half a second.
	/// </summary>
	public float lightFadeSpeed = 2f;

	class BellIcon
	{
		public Image image;
		public Color color;
		public float light;
		public bool validated;
	}

	List<BellIcon> icons = new List<BellIcon>();
	List<List<BellIcon>> steps = new List<List<BellIcon>>();

	public static BellsListManager instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		foreach (BellIcon icon in icons)
		{
			if (icon.light > 0f)
			{
				icon.light = Mathf.Max(0f, icon.light - Time.deltaTime * lightFadeSpeed);
				UpdateIconColor(icon);
			}
		}
	}

	public void SetBellsList(PatternBell[] bells)
	{
		foreach (BellIcon icon in icons)
		{
			Destroy(icon.image.gameObject);
		}
		icons.Clear();
		steps.Clear();

		// A chord's first bell (1) starts a step like a single bell (0); 2, 3, ... join it.
		float[] x = new float[bells.Length];
		for (int i = 0; i < bells.Length; i++)
		{
			if (i > 0)
			{
				x[i] = x[i - 1] + (bells[i].chordIndex > 1 ? chordSpacing : stepSpacing);
			}
		}
		float offset = bells.Length > 0 ? -x[bells.Length - 1] / 2f : 0f;

		RectTransform templateTransform = (RectTransform)bellIconTemplate.transform;

		for (int i = 0; i < bells.Length; i++)
		{
			GameObject go = Instantiate(bellIconTemplate.gameObject) as GameObject;
			go.name = "Bell icon " + i;
			go.transform.SetParent(templateTransform.parent);
			go.transform.localScale = templateTransform.localScale;
			((RectTransform)go.transform).anchoredPosition = templateTransform.anchoredPosition + new Vector2(offset + x[i], 0f);
			go.SetActive(false);

			BellIcon icon = new BellIcon();
			icon.image = go.GetComponent<Image>();
			icon.color = bells[i].color;
			UpdateIconColor(icon);
			icons.Add(icon);

			if (bells[i].chordIndex <= 1 || steps.Count == 0)
			{
				steps.Add(new List<BellIcon>());
			}
			steps[steps.Count - 1].Add(icon);
		}
	}

	/// <summary>
	/// Lights the icons of pattern step `step`; reveal shows them (the pattern's first showing),
	/// effect plays the bell list particles on each.
	/// </summary>
	public void RingBell(int step, bool reveal, bool effect)
	{
		if (step < 0 || step >= steps.Count)
		{
			return;
		}

		foreach (BellIcon icon in steps[step])
		{
			if (reveal)
			{
				icon.image.gameObject.SetActive(true);
			}
			icon.light = 1f;
			UpdateIconColor(icon);

			if (effect)
			{
				PlayEffect(icon);
			}
		}
	}

	/// <summary>
	/// Marks the icons of step `step` as played right.
	/// </summary>
	public void ValidateBell(int step, bool effect)
	{
		if (step < 0 || step >= steps.Count)
		{
			return;
		}

		foreach (BellIcon icon in steps[step])
		{
			icon.validated = true;
			UpdateIconColor(icon);

			if (effect)
			{
				PlayEffect(icon);
			}
		}
	}

	public void UnValidateAllBells()
	{
		foreach (BellIcon icon in icons)
		{
			icon.validated = false;
			UpdateIconColor(icon);
		}
	}

	public void ToggleBellsListVisibility(bool visible)
	{
		bellIconTemplate.transform.parent.gameObject.SetActive(visible);
	}

	void UpdateIconColor(BellIcon icon)
	{
		Color c = icon.color;
		c.a = icon.validated ? 1f : Mathf.Lerp(restAlpha, 1f, icon.light);
		icon.image.color = c;
	}

	void PlayEffect(BellIcon icon)
	{
		if (BellListEffectsController.instance != null)
		{
			BellListEffectsController.instance.TriggerPS((RectTransform)icon.image.transform);
		}
	}
}
