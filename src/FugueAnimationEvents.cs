/*
 * Forwards animation events to the FugueController and ShadowController found under this object's
 * parent. Start must locate both before any event fires.
 */
using UnityEngine;

public class FugueAnimationEvents : MonoBehaviour
{
	private FugueController fugueController;
	private ShadowController shadowController;

	void Start()
	{
		fugueController = transform.parent.GetComponentInChildren<FugueController>();
		shadowController = transform.parent.GetComponentInChildren<ShadowController>();
	}

	public void TriggerPattern()
	{
		fugueController.TriggerPattern();
	}

	public void Disappear()
	{
		fugueController.Disappear();
	}

	public void FadeShadow(float alpha)
	{
		shadowController.SetAlpha(alpha);
	}
}
