using UnityEngine;

public class ClockHandsController : MonoBehaviour, IPausable
{
	public Vector3 rotation;

	bool isPaused;



	// Use this for initialization
	void Start()
	{
		RegisterToPauseManager();

		// Offsets each hand by 20 degrees along its axis at start.
		transform.localEulerAngles += rotation.normalized * 20f;
	}

	// Update is called once per frame
	void Update()
	{
		if ( !isPaused )
		{
			// Turns by the set amount every frame, so the speed follows the frame rate.
			transform.Rotate( -rotation );
		}
	}

	/// <summary>
	///  Update status for pause system
	/// </summary>
	public void OnPauseGame()
	{
		isPaused = true;
	}

	public void OnResumeGame()
	{
		isPaused = false;
	}

	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable( this );
	}
}
