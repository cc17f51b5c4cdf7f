using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Pools StarTrain instances, sends one along the rail every trainGenerationFrenquency seconds
/// while the current level is in range, and hides smoke inside tunnels.
/// </summary>
public class StarTrainsManager : MonoBehaviour, IPausable 
{
    [Header("Levels")]
    public int startLevel;
    public int endLevel;

    [Header("Rails")]
    public Vector3 railStart;
    public Vector3 railStop;
    public Tunnel[] tunnels;

    [Header("Train")]
    public StarTrainController train;

    //La vitesse des trains
    public float trainSpeed = 1;
    //La fréquence d'apparition des trains (en secondes)
    public float trainGenerationFrenquency = 10;

    private List<StarTrainController> trainsPool;

    private float trainTimer;

    private bool isPaused;
    private bool isActive;

    private Vector3 axis;
    
	void Start () 
    {
        trainsPool = new List<StarTrainController>();
        //On ajoute le train dans le prefab dans le pool des trains
        trainsPool.Add(train);
        // The template train is the first pool entry and starts hidden, so the first spawn reuses
        // it.
        train.gameObject.SetActive(false);

        //Pour effectuer un train de suite dès le chargement du niveau
        trainTimer = trainGenerationFrenquency - 1;

        #region Direction du train
        //On calcule l'axe entre les deux points du rail
        if(railStart.z == railStop.z && railStart.x < railStop.x)
        {
            axis = Vector3.right;
        }
        else if(railStart.z == railStop.z && railStart.x > railStop.x)
        {
            axis = Vector3.left;
        }
        else if (railStart.x == railStop.x && railStart.z < railStop.z)
        {
            axis = Vector3.forward;
        }
        else if (railStart.x == railStop.x && railStart.z > railStop.z)
        {
            axis = Vector3.back;
        }
        #endregion

        //On s'inscrit à l'événement OnLevelStart pour tester si le manager doit être actif
        WorldManager.OnLevelStart += OnLevelStart;

        RegisterToPauseManager();
	}
	
	void Update () 
    {
        if (!isPaused)
        {
            if (isActive)
            {
                trainTimer += Time.deltaTime;
                //Timer de génération
                if (trainTimer >= trainGenerationFrenquency)
                {
                    trainTimer = 0;
                    if (isActive)
                    {
                        GenerateTrain();
                    }
                }
            }
            // Trains already on the rail keep moving after deactivation until they finish.
            UpdateTrainsPositions();
        }
	}

    void GenerateTrain()
    {
        //On vérifie si un train n'est pas actuellement utilisé
        StarTrainController trainToMove = trainsPool.Find(t => t.gameObject.activeSelf == false);
        //S'il n'y en a pas dans le pool
        if(trainToMove == null)
        {
            //On en instancie un
            GameObject newTrain = Instantiate(train.gameObject) as GameObject;
            // Each instance is parented here because positions are later set with localPosition
            // relative to this object.
            newTrain.transform.parent = transform;
            newTrain.transform.position = railStart;
            //On remet la position à 0
            newTrain.GetComponent<StarTrainController>().positionTimer = 0;
            newTrain.SetActive(true);

            //On l'ajoute au pool
            trainsPool.Add(newTrain.GetComponent<StarTrainController>());
        }
        else //Sinon on l'utilise
        {
            GameObject go = trainToMove.gameObject;
            go.transform.position = railStart;
            go.SetActive(true);
        }
    }

    //Met à jour la position des trains actifs
    void UpdateTrainsPositions()
    {
        //On récupère la liste des trains utilisés pour mettre à jour leurs positions
        List<StarTrainController> trainsToUpdate = trainsPool.FindAll(t => t.gameObject.activeSelf == true);

        for (int i = 0; i < trainsToUpdate.Count; i++)
        {
            StarTrainController train = trainsToUpdate[i];
            // positionTimer runs from 0 to 1 over the rail. With trainSpeed 0.5, a crossing takes
            // 2 seconds.
            train.positionTimer += Time.deltaTime * trainSpeed;
            //Si la position atteint la fin du rail (positionTimer = 1), on le stoppe et on le réinitialise
            if (train.positionTimer >= 1)
            {
                train.positionTimer = 0;
                // The train is reset to the start before the Lerp below, so the frame it hides on
                // it sits at railStart.
                train.gameObject.SetActive(false);
            }

            //On lerp la position en fonction du timer et des positions des rails de départ et d'arrivée
            train.transform.localPosition = Vector3.Lerp(railStart, railStop, train.positionTimer);
            
            //Tests pour la fumée
            #region Test fumée
            if (axis == Vector3.right)
            {
                foreach (var tunnel in tunnels)
                {
                    if(train.transform.position.x > tunnel.tunnelStart.x && train.transform.position.x < tunnel.tunnelEnd.x)
                    {
                        if(train.isSmokePlaying)
                        {
                            train.StopPS();
                        }
                        break;
                    }
                    else
                    {
                        if (!train.isSmokePlaying)
                        {
                            train.PlayPS();
                        }
                    }
                }
            }else if(axis == Vector3.back)
            {
                foreach (var tunnel in tunnels)
                {
                    if(train.transform.position.z < tunnel.tunnelStart.z && train.transform.position.z > tunnel.tunnelEnd.z)
                    {
                        if (train.isSmokePlaying)
                        {
                            train.StopPS();
                        }
                        break;
                    }
                    else
                    {
                        if (!train.isSmokePlaying)
                        {
                            train.PlayPS();
                        }
                    }
                }
            }
            #endregion
        }
    }

    //Teste l'éligibilité du niveau pour le système de trains
    void OnLevelStart()
    {
        if(WorldManager.instance.currentLevel >= startLevel)
        {
            if (!isActive)
            {
                isActive = true;
            }
        }
        if(WorldManager.instance.currentLevel > endLevel)
        {
            if (isActive)
            {
                isActive = false;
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

//Classe concernant les tunnels
[System.Serializable]
public class Tunnel
{
    public Vector3 tunnelStart;
    public Vector3 tunnelEnd;
}
