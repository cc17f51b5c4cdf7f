using UnityEngine;


/// <summary>
/// Changes the color of all the vertices of a mesh. The mesh must be uniformly colored.
/// </summary>
/// <remarks>
/// Useful for procedural models that have colored vertices, but needs to change the color during
/// the objects' lifetime.
/// </remarks>
public class UniformVertexColor : MonoBehaviour
{
	/// <summary>
	/// Sets every colors of the mesh's vertices to <c>color</c>.
	/// </summary>
	/// <param name="color">The new vertex color.</param>
	public void SetColor(Color color)
	{
		// Quietly does nothing when there is no MeshFilter or mesh.
		var meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null)
		{
			return;
		}
		
		// Reading meshFilter.mesh gives this object its own mesh instance, so other users of the
		// shared mesh keep their colours.
		var mesh = meshFilter.mesh;
		if (mesh == null)
		{
			return;
		}
		
		// One entry for every vertex, since Unity needs the colours array to be as long as the
		// vertex list.
		var meshColors = new Color[mesh.vertexCount];
		for (int i = 0; i < mesh.vertexCount; i++)
		{
			meshColors[i] = color;
		}
		mesh.colors = meshColors;
	}
}
