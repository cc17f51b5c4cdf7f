using UnityEngine;

/// <summary>
/// Fires the "blink" trigger at random intervals of 2 to 6 seconds.
/// </summary>
public class TitleBlinkController : MonoBehaviour
{
    private Animator animator;
    private Timer blinkTimer;
    private float nextBlinkDelay;

	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        blinkTimer = new Timer();
    }
	
	// Update is called once per frame
	void Update () {
        
        //Si le timer n'a pas démarré, on le démarre
        if (!blinkTimer.running)
        {
            // Stopping the timer makes the next frame restart it and draw a new delay.
            blinkTimer.Start();
            nextBlinkDelay = Random.Range(2f, 6f);
        }
        //Sinon quand le temsp est atteint, on stoppe le timer et on met à jour le trigger de l'animator
        else if(blinkTimer.running && blinkTimer.GetElapsedTimeSecs() >= nextBlinkDelay)
        {
            blinkTimer.Stop();
            animator.SetTrigger("blink");
        }
    }
}
