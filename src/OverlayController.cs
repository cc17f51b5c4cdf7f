using UnityEngine;

/// <summary>
/// The black veil in front of the main camera. A scene opens with it fading out, then the scene's
/// WorldManager (if any) hears OnOverlayOpened; Close fades it in, then loads the next scene.
/// </summary>
public class OverlayController : MonoBehaviour
{
	/// <summary>
	/// A black sprite one unit wide, in front of the main camera (a child of it, farther than its
	/// near plane); it is scaled to cover the camera's view.
	/// </summary>
	public SpriteRenderer veil;
	/// <summary>
	/// Alpha units per second, for opening and closing.
	/// </summary>
	public float fadeSpeed = 1f;

	public static OverlayController instance
	{
		get;
		private set;
	}

	float alpha = 1f;
	bool isOpening = true;
	bool isClosing;
	string sceneToLoad;
	bool sceneLoadRequested;
	bool updateSizeNextFrame = true;

	void Awake()
	{
		instance = this;
		SetAlpha(1f);
	}

	void Update()
	{
		if (updateSizeNextFrame)
		{
			updateSizeNextFrame = false;
			UpdateSize();
		}

		if (isClosing)
		{
			if (alpha < 1f)
			{
				SetAlpha(Mathf.Min(1f, alpha + Time.deltaTime * fadeSpeed));
			}
			else if (sceneToLoad != null && !sceneLoadRequested)
			{
				sceneLoadRequested = true;
				Application.LoadLevel(sceneToLoad);
			}
		}
		else if (isOpening)
		{
			SetAlpha(Mathf.Max(0f, alpha - Time.deltaTime * fadeSpeed));

			if (alpha <= 0f)
			{
				isOpening = false;

				// WorldManager.instance outlives its scene, so it must be checked as a live object.
				if (WorldManager.instance)
				{
					WorldManager.instance.OnOverlayOpened();
				}
			}
		}
	}

	/// <summary>
	/// Fades the veil in, then loads sceneName. Calling it again on the way only keeps closing.
	/// </summary>
	public void Close(string sceneName)
	{
		isClosing = true;
		sceneToLoad = sceneName;
	}

	/// <summary>
	/// Fades the veil in and stays closed.
	/// </summary>
	public void Close()
	{
		isClosing = true;
	}

	/// <summary>
	/// The camera's view changed: the veil is sized again at the next Update.
	/// </summary>
	public void PlanUpdateSize()
	{
		updateSizeNextFrame = true;
	}

	void SetAlpha(float value)
	{
		alpha = value;
		Color c = veil.color;
		c.a = alpha;
		veil.color = c;
		veil.enabled = alpha > 0f;
	}

	void UpdateSize()
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return;
		}

		float height;
		if (cam.isOrthoGraphic)
		{
			height = 2f * cam.orthographicSize;
		}
		else
		{
			float distance = cam.transform.InverseTransformPoint(veil.transform.position).z;
			height = 2f * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		veil.transform.localScale = new Vector3(height * cam.aspect, height, 1f);
	}
}
