using UnityEngine;

/// <summary>
/// Holds one GameObject per block; the block's BoxCollider starts disabled and is switched on only
/// through EnableSurfaceColliders.
/// </summary>
public class SurfaceBlock : MonoBehaviour
{

	private GameObject blockContent;
	private BoxCollider collider;

	// Use this for initialization
	void Start () 
	{
		collider = this.gameObject.GetComponent<BoxCollider>();
		// Disabled at start so the surface does not take hits until a caller enables it.
		collider.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// retourne le content du bloc 
	/// </summary>
	/// <returns> le game Object contenu dans le bloc, <c>null</c> s'il n'y en avait pas </returns>
	public GameObject GetContent()
	{
		return blockContent;
	}

	public void SetContent(GameObject go)
	{
		blockContent= go;
	}

	public void EmptyContent()
	{
		blockContent= null;
	}

	public bool IsBlockFree()
	{
		return blockContent == null;
	}

	public void EnableSurfaceColliders(bool command)
	{
		this.gameObject.collider.enabled = command;
	}
}
