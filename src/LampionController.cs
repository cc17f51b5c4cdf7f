/*
 * Sways a lantern by tilting its x and z angles back and forth on one sine wave, with random
 * amplitude and phase for each instance. It registers with the pause manager on start and advances
 * only while not paused.
 */
using UnityEngine;

public class LampionController : MonoBehaviour, IPausable
{
	private void Start()
	{
		this.RegisterToPauseManager();
		this.amplitude.x = Random.Range(2f, 8f);
		this.amplitude.z = Random.Range(2f, 8f);
		this.offset = Random.Range(0f, 10f);
		this.currentEulerAngles = base.transform.eulerAngles;
	}

	private void Update()
	{
		if (!this.isPaused)
		{
			// Its own clock, not Time.time, so that after a resume the swing continues from where
			// the pause froze it.
			this.time += Time.deltaTime;
			this.currentEulerAngles.x = Mathf.Lerp(-this.amplitude.x, this.amplitude.x, (Mathf.Sin((this.time + this.offset) * this.speed) + 1f) / 2f);
			this.currentEulerAngles.z = Mathf.Lerp(-this.amplitude.z, this.amplitude.z, (Mathf.Sin((this.time + this.offset) * this.speed) + 1f) / 2f);
			base.transform.eulerAngles = this.currentEulerAngles;
		}
	}

	public void OnPauseGame()
	{
		this.isPaused = true;
	}

	public void OnResumeGame()
	{
		this.isPaused = false;
	}

	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable(this);
	}

	private bool isPaused;

	private Vector3 amplitude;

	private float offset;

	private Vector3 currentEulerAngles;

	private float time;

	private float speed = 1f;
}
