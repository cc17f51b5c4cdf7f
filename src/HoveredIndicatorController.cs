using UnityEngine;

/// <summary>
/// The marker of the tile under a dragged handle, copied from the prefab
/// "Prefabs/HoveredTileIndicator". Hidden until the drag reaches a tile.
/// </summary>
public class HoveredIndicatorController : MonoBehaviour
{
	Vector3 initialPosition;
	bool shown;

	void Awake()
	{
		initialPosition = transform.position;
	}

	// Hidden in Start rather than Awake, so that a prefab woken where it is made stays active
	// for its copies, and a Show called before Start holds.
	void Start()
	{
		if (!shown)
		{
			gameObject.SetActive(false);
		}
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void Show()
	{
		shown = true;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		shown = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Back where the copy was made.
	/// </summary>
	public void InitializePosition()
	{
		transform.position = initialPosition;
	}
}
