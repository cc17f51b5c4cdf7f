/*
 * Registers this object in the terrain grid at its x and z position rounded to a tile.
 */
using UnityEngine;

public class FixedItem : MonoBehaviour
{
	void Start()
	{
		TerrainManager.instance.SetCell(gameObject, CustomMath.RoundToTile(transform.position.x), CustomMath.RoundToTile(transform.position.z));
	}
}
