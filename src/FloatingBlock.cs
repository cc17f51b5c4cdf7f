/*
 * Bobs the object between its starting height and amplitude above it, easing at both ends with
 * SmoothStep. It registers with the PauseManager, and Update does nothing while paused. Because
 * time moves by speed once per frame, not per second, the bob's period depends on frame rate: at
 * 0.01 it takes 100 frames each way.
 */
using UnityEngine;

public class FloatingBlock : MonoBehaviour, IPausable 
{
    private float time = 0;

	private bool direction = true;
	private float speed = 0.01f;
	private float amplitude = 0.1f;

	private Vector3 originalPosition;
	private Vector3 currentPosition;

    private bool isPaused;

	void Start ()
	{
        RegisterToPauseManager();

		originalPosition = transform.localPosition;
		currentPosition = originalPosition;

		// The integer Range returns 0 to 99, giving a random starting phase from 0.00 to 0.99.
		time = Random.Range(0, 100) / 100f;
	}
	
	void Update ()
    {
        if (!isPaused)
        {
            //On augmente ou on diminue le time par rapport au sens
            if (direction)
            {
                time += speed;
                // time is clamped at each end and direction flips, so it bounces between 0 and 1.
                if (time >= 1)
                {
                    time = 1;
                    direction = false;
                }
            }
            else
            {
                time -= speed;
                if (time <= 0)
                {
                    time = 0;
                    direction = true;
                }
            }

            //On lerp la position en yusant de SmoothStep pour ne pas avoir une anaimation trop brutale
            currentPosition.y = originalPosition.y + Mathf.SmoothStep(0, amplitude, time);

            transform.localPosition = currentPosition;
        }
	}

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
}
