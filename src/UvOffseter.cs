using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class UvOffseter : MonoBehaviour {
	public Mesh baseMesh;
	public Rect uvSpace = new Rect(0,0,1,1);
	public Rect pixelSpace = new Rect(0,0,1024,1024);
	public Vector2 textureSize = new Vector2(1024,1024);

	private Mesh finalMesh;
	private MeshFilter filter;

	//used by the inspector to edit the mesh live and compare finale uv control
	public bool refresh = false;

	void	Awake()
	{
		// Runs once on Awake and then removes the component; the result stays on the MeshFilter.
		Init();
		RefreshMesh();

		//RemoveSelf
		Destroy(this);
	}

	//initialize any missing variables
	void	Init()
	{
		filter = GetComponent<MeshFilter>();
		if(filter == null)
		{
			enabled = false;
			return;
		}

		if(baseMesh == null)
			baseMesh = filter.mesh;

		if(baseMesh == null)
		{
			enabled = false;
			return;
		}
	}

	/// <summary>
	/// Editor aid: ticking refresh in the inspector rebuilds the mesh while the object is selected.
	/// </summary>
	void	OnDrawGizmosSelected()
	{
		//used by the inspector to edit the mesh live and compare finale uv control
		if(refresh)
		{
			refresh = false;
			Init();
			RefreshMesh();
		}
	}

	void	RefreshMesh()
	{
		if(filter == null || baseMesh == null)
			return;

		if(finalMesh == null)
		{
			finalMesh = new Mesh();
			finalMesh.name = baseMesh.name+"_copy";	
		}

		// uvSpace is always rebuilt from pixelSpace, so edits to uvSpace are overwritten; e.g. 256
		// pixels on a 1024 texture become 0.25.
		uvSpace.x = pixelSpace.x / textureSize.x;
		uvSpace.y = pixelSpace.y / textureSize.y;
		uvSpace.width = pixelSpace.width / textureSize.x;
		uvSpace.height = pixelSpace.height / textureSize.y;

		finalMesh.vertices = baseMesh.vertices;
		finalMesh.colors = baseMesh.colors;
		finalMesh.normals = baseMesh.normals;
		finalMesh.tangents = baseMesh.tangents;
		finalMesh.triangles = baseMesh.triangles;

		Vector2[] uvs = new Vector2[baseMesh.uv.Length];
		for(int i=0;i < uvs.Length;i++)
		{
			// Scales each UV into the rectangle and then offsets it, e.g. u 0.5 with width 0.25
			// and x 0.5 gives 0.625.
			uvs[i] = Vector2.Scale(baseMesh.uv[i], new Vector2(uvSpace.width, uvSpace.height)) + new Vector2(uvSpace.x, uvSpace.y);
		}

		finalMesh.uv = uvs;

		filter.mesh = finalMesh;
	}
}
