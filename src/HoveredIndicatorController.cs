using UnityEngine;

/// <summary>
/// The marker of the tile under a dragged handle, copied from the prefab
/// "Prefabs/HoveredTileIndicator". Hidden until the drag reaches a tile.
/// </summary>
public class HoveredIndicatorController : MonoBehaviour
{
	Vector3 initialPosition;

	void Awake()
	{
		initialPosition = transform.position;
		gameObject.SetActive(false);
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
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
