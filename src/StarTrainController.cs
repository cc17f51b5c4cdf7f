using UnityEngine;

/// <summary>
/// Rocks each wagon on its local X angle by sampling angleCurve with a per-wagon phase offset.
/// </summary>
public class StarTrainController : MonoBehaviour, IPausable 
{
    public Transform[] wagons;
    //La courbe qui indique l'angle que prennent les wagons en fonction du temps
    public AnimationCurve angleCurve;
    public ParticleSystem smokePS;

    [HideInInspector]
    public float positionTimer = 0;
    [HideInInspector]
    public bool isSmokePlaying = true;

    //Le déphasage entre chaque wagon, limité à 1 et 0
    private float[] sinOffsets;

    private Vector3 currentAngle;

    private float t;
    private bool isPaused;

    //La vitesse du cycle de la courbe
    public float speed = 1;
    //L'amplitude de l'angle
    public float amplitude = 2;

	void Start () 
    {
        RegisterToPauseManager();

        sinOffsets = new float[wagons.Length];
        //On génère un déphasage aléatoire pour chaque wagon et servira de décalage dans l'évaluation de la courbe
        for (int i = 0; i < wagons.Length; i++)
		{
            // A wagon with offset 0.9 samples the curve at t + 0.9, so its inputs can reach up to
            // about 1.9.
            sinOffsets[i] = Random.Range(0f, 0.9f);
		}

        t = 0;
	}
	
	void Update () 
    {
        if(!isPaused)
        {
            //On relance la courbe une fois arrivée à 1
            t = t > 1 ? t - 1 : t;
            t += Time.deltaTime * speed;

            //On applique l'angle calculé par rapport à la courbe
            for (int i = 0; i < wagons.Length; i++)
            {
                currentAngle = wagons[i].localEulerAngles;
                // Only X changes, so any Y and Z rotation set on the wagon is kept.
                currentAngle.x = angleCurve.Evaluate(t + sinOffsets[i]) * amplitude;
                wagons[i].localEulerAngles = currentAngle;
            }
        }
	}

    public void PlayPS()
    {
        smokePS.Play();
        // This flag tracks smoke state so the manager avoids calling Play or Stop every frame.
        isSmokePlaying = true;
    }

    public void StopPS()
    {
        smokePS.Stop();
        isSmokePlaying = false;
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
