using UnityEngine;

/// <summary>
/// Forces this object's material into the render queue set here when it starts.
/// </summary>
public class SetRenderQueue : MonoBehaviour {
			
	// 4001 is past Unity's Overlay queue (4000), so this draws last.
	public int renderQueue = 4001;
	
	void Start () {
		renderer.material.renderQueue = renderQueue;
	}
}
