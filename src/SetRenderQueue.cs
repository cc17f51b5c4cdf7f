using UnityEngine;

/// <summary>
/// Forces this object's material into a fixed render queue when it starts.
/// </summary>
public class SetRenderQueue : MonoBehaviour {
			
	public int renderQueue;
	
	void Start () {
		// 4001 is past Unity's Overlay queue (4000), so this draws last.
		renderer.material.renderQueue = 4001;
	}
}
