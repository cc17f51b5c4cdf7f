using UnityEngine;

/// <summary>
/// Orbits the parent planet when the parent also has a PlanetController, and always spins its mesh
/// on rotationAxis, with both motions frozen while paused.
/// </summary>
public class PlanetController : MonoBehaviour, IPausable 
{
    private bool isPaused;

    private Transform rotationCenter;
    private Transform modele;

    public Vector3 rotationAxis;
    public float rotationSpeed = 100;
    public float rotationSelfSpeed = 100;

	void Start ()
	{
        RegisterToPauseManager();
        
        //Si un composant PlanetController est trouvé, on l'assigne au centre de rotation
        if(transform.parent != null && transform.parent.GetComponent<PlanetController>() != null)
        {
            rotationCenter = transform.parent;
        }

        //On récupère le transform du mesh pour la rotation sur soi-même
        modele = GetComponentInChildren<MeshRenderer>().transform;
	}
	
	void Update () 
    {
        if (!isPaused)
        {
            if (rotationCenter != null)
            {
                //On fait tourner la planète par rapport au parent autour d'un axe donné
                transform.RotateAround(rotationCenter.position,
                rotationAxis.normalized, Time.deltaTime * rotationSpeed);
            }

            if(rotationSelfSpeed != 0)
            {
                //On fait tourner le modèle sur lui-même
                modele.Rotate(rotationAxis.normalized, Time.deltaTime * rotationSelfSpeed);
            }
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
