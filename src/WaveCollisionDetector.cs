/*
 * Turns ring collider events into item actions on the parent's WaveController. An item entering
 * the outer ring while the wave is active counts +1. An item leaving the inner ring while the wave
 * is active with positive scale counts -1. The other two handlers do nothing.
 */
using UnityEngine;

public class WaveCollisionDetector : MonoBehaviour {

		
	private WaveController waveController;

	//---------------------------------------------------------------

	void Awake()
	{
		waveController = transform.parent.gameObject.GetComponent<WaveController>();

	}

	//---------------------------------------------------------------

	public void OnExteriorEnter(Collider other)
	{
		// Skips colliders whose parent is the wave object's own parent, which the inline comment
		// calls the avatar's.
		if(other.transform.parent != transform.parent.parent  && waveController.GetWaveActive()) // Si on n'a pas touché colliders de l'avatar
		{
						
			// Assumes the collider carries a GameplayItem; it gets Action first, then OnItemPassed
			// with the sign.
			GameplayItem giTemp = other.gameObject.GetComponent<GameplayItem>();
			giTemp.Action(waveController);			
			giTemp.OnItemPassed(1, waveController);
		}

	}

	//---------------------------------------------------------------

	public void OnExteriorExit(Collider other)
	{

	}

	//---------------------------------------------------------------
	public void OnInteriorEnter(Collider other)
	{

	}

	//---------------------------------------------------------------

	public void OnInteriorExit(Collider other)
	{
		if(waveController.GetWaveActive() && waveController.GetCurrentScale() > 0)
		{
					

			GameplayItem giTemp = other.gameObject.GetComponent<GameplayItem>();
			giTemp.Action(waveController);			
			giTemp.OnItemPassed(-1, waveController);
		}
	}


	//---------------------------------------------------------------

}
