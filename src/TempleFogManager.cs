using UnityEngine;

public class TempleFogManager : MonoBehaviour
{
	public GameObject fogLayer;
	public int layerCount = 10;
	public float layerDistance = 0.05f;
	// Use this for initialization
	void Start ()
	{
		// The loop uses <=, so it creates layerCount + 1 layers. With the defaults, 11 layers span
		// heights 0 to 0.5.
		for(int i = 0; i <= layerCount; i++)
		{
			GameObject temp = Instantiate(fogLayer) as GameObject;
			temp.transform.parent = gameObject.transform;
			temp.transform.localPosition = new Vector3(0, i * layerDistance, 0);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
