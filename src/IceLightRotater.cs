/*
 * Spins the object about its local Y axis by mapping a repeating 0–1 progress value through an
 * animation curve to a full turn each frame. It registers with the pause manager on Start, and the
 * pause callbacks stop or resume the progress.
 */
using UnityEngine;

public class IceLightRotater : MonoBehaviour, IPausable
{
	public float speed = 1;
	public AnimationCurve speedCurve;

	private bool isPaused;

	private float time;

	private Vector3 currentAngles;

	//-------------------------------------------------------------------------

	void Start()
	{
		RegisterToPauseManager ();
		currentAngles = transform.localEulerAngles;
		// The seed is in degrees, so any starting angle of 1 or more restarts progress on the
		// first frame.
		time = currentAngles.y; 
	}

	//-------------------------------------------------------------------------

    void Update()
	{
        if (!isPaused)
        {
            // On reaching 1, progress restarts at one frame's step without carrying the overshoot,
            // e.g. 0.02 at speed 1 with 0.02s frames.
            time = (time >= 1.0f) ? Time.deltaTime * speed : time + Time.deltaTime * speed;

            currentAngles.y = speedCurve.Evaluate(time) * 360;

            transform.localEulerAngles = currentAngles;
        }
		
	}

	//-------------------------------------------------------------------------

    #region IPausable implementation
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
        PauseManager.instance.RegisterPausable(this);
    }

    #endregion
}
