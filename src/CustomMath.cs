using UnityEngine;

/// <summary>
/// Snapping helpers shared by the items and the terrain grid.
/// </summary>
public static class CustomMath
{
	/// <summary>
	/// Tile coordinates are multiples of this, as GameplayItem.InitPosition places the items.
	/// </summary>
	const float tileStep = 0.5f;

	/// <summary>
	/// Nearest multiple of multiple: 1.3 with 0.5 gives 1.5.
	/// </summary>
	public static float GetClosestMultiple(float value, float multiple)
	{
		return Mathf.Round(value / multiple) * multiple;
	}

	/// <summary>
	/// Same snapping as GetClosestMultiple(coordinate, 0.5), so that floor cells and items on them
	/// compare equal.
	/// </summary>
	public static float RoundToTile(float coordinate)
	{
		return GetClosestMultiple(coordinate, tileStep);
	}
}
