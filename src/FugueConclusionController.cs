/*
 * On enable, zeroes animator layer 1 and starts the conduct animation.
 */
using UnityEngine;

public class FugueConclusionController : MonoBehaviour 
{
	public Animator fugueAnimator;
	
	void OnEnable()
	{
		fugueAnimator.SetLayerWeight(1, 0f);
		fugueAnimator.SetBool("Conduct", true);
	}
}
