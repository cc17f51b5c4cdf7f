using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Classe de test du script de la source du vent
/// </summary>
public class WindSource : MonoBehaviour {

	//Utilisé uniquement pour le calcul du chemin des pales
	private class Target
	{
		/// <summary>
		/// distance is a target's offset from the source projected on windDirection, and it is
		/// fixed in Start.
		/// </summary>
		public WindTarget windTarget;
		public float distance;

		public Target(WindTarget wt, float dist)
		{
			windTarget = wt;
			distance = dist;
		}
	}

	//Force appliquée à tous les objets ayant la classe WindTarget
	public float windForce = 1;
	//Vitesse de la pale
	public float windSpeed = 1;
	//Direction du vent
	public Vector3 windDirection;
	//Delai entre chaque passage
	public float windDelay = 20;

	//Parent principal de la scène
	public GameObject levelRoot;
	//Liste des objets réactifs au vent (et leurs positions sur le chemin)
	List<Target> targets;

	//Position actuelle de la pale
	float bladePosition = 0;

	//Liste de parcours de la pale, enlever un objet une fois passé dessus
	List<Target> targetsPath;

	//Temps actuel du timer
	float delayTime = 0;

	void Start ()
	{
		
		targets = new List<Target>();

		//Récupération des éléments
		WindTarget[] windTargets = levelRoot.GetComponentsInChildren<WindTarget>();

		foreach(WindTarget wt in windTargets)
		{
			//Pour chaque cible, on calcule leur positionpar rapport à la source du vent
			float dist = Vector3.Magnitude(Vector3.Project(
					wt.gameObject.transform.position - transform.position,
				windDirection));

			//et on les ajoute à la liste avec celle de la distance
			targets.Add(new Target(wt, dist));
		}

		//Initialisation du timer
		delayTime = windDelay;

		//on clone la liste de référence pour la mise à jour du parcours
		targetsPath = new List<Target>(targets);
	}
	
	void Update ()
	{
		if(delayTime < windDelay)
		{
			delayTime += Time.deltaTime;
		}else
		{
			//Mise à jour de la position de la pale
			bladePosition += Time.deltaTime * windSpeed;

			//On vérifie si la pale a atteint un objet
			foreach(Target target in targetsPath)
			{
					if(bladePosition >= target.distance)
					{
					//on lance l'évènement, puis on supprime l'objet de la liste temporaire
						target.windTarget.Launch(windDirection.normalized * windForce);
					targetsPath.Remove(target);
					break;
					}
			}

			//Quand tous les objets ont été utilisés, on remet la pale à 0, et on réinitialise le timer pour recommencer le cycle
			if(targetsPath.Count == 0)
			{
					targetsPath = new List<Target>(targets);
					bladePosition = 0;
				delayTime = 0;
			}
		}
		//Fin de la méthode update
	}
}
