using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Plays a free star particle at a random ShineTarget child every 0.21 to 3 seconds.
/// </summary>
public class ShineTargetsController : MonoBehaviour, IPausable 
{
    public ParticleSystem[] starPS;

    private List<Transform> shineTargets;

    private float t = 0;
    private float timeToNextShine;
    private Transform nextPosition;

    private bool isPaused;

    void Start ()
    {
        RegisterToPauseManager();

        //On génère une liste des transforms pouvant recevoir un shine (point de particule d'étoile)
        shineTargets = new List<Transform>();
        foreach (Transform child in transform)
        {
            if(child.CompareTag("ShineTarget"))
            {
                shineTargets.Add(child);
            }
        }
        ComputeNextShine();
	}
	
    //Intervalle aléatoire entre chaque shine
    void ComputeNextShine()
    {
        timeToNextShine = Random.Range(0.21f, 3f);
        t = 0;
                
        // The int Range excludes its maximum, so the index stays in the list.
        nextPosition = shineTargets[Random.Range(0, shineTargets.Count)];
    }

	void Update () 
    {
        if(!isPaused)
        {
            t += Time.deltaTime;
            if (t >= timeToNextShine)
            {
                Shine();
                ComputeNextShine();
            }
        }
	}

    void Shine()
    {
        //On recherche un particleSystem disponible
        foreach (ParticleSystem PS in starPS)
        {
            //S'il existe, on le fait jouer au bon endroit et à la bonne fréquence
            if (!PS.isPlaying)
            {
                PS.transform.position = nextPosition.position;
                PS.Play();
                break;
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
