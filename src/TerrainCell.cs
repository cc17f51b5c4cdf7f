/*
 * Floor cell with a position, an optional occupant, and nullable scores and parent link used by
 * path searches.
 */
using UnityEngine;

public class TerrainCell {

	public GameObject contenu;
	public Vector3 position;
	public float? pathScore;
	public float? moveScore;
	public TerrainCell parentCell;

	public TerrainCell(Vector3 pos)
	{
		position = pos;
		contenu = null;
	}

	public override string ToString()
	{
		return "(" + position.x + "," + position.z + ")";
	}

}
