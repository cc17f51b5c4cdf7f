/*
 * Passes trigger enter and exit events for objects tagged as gameplay item controllers to the
 * parent's WaveCollisionDetector. The exterior or interior handler is chosen by whether this
 * object is named Exterieur.
 */
using UnityEngine;

public class WaveCollider : MonoBehaviour {

	private bool isExterior;
	
	private WaveCollisionDetector wcd;

	void Awake () {
		if(this.gameObject.name == "Exterieur")
		{
			isExterior = true;
		}
		else
		{
			isExterior = false;
		}

		// Requires a parent that carries the detector.
		wcd = transform.parent.gameObject.GetComponent<WaveCollisionDetector>();
	}

	void OnTriggerEnter(Collider other)
	{	

		if(other.gameObject.tag == "Gameplay Item Controller")
		{
			
			if(isExterior )
			{
				wcd.OnExteriorEnter(other);
			}
			else
			{
				wcd.OnInteriorEnter(other);
			}
		}

	}

	void OnTriggerExit(Collider other)
	{


	if(other.gameObject.tag == "Gameplay Item Controller")
		{
			
			if(isExterior )
			{
				wcd.OnExteriorExit(other);
			
			}
			else
			{
				wcd.OnInteriorExit(other);
			}
		}
		
	}
}
