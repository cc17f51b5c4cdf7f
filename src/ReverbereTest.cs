using UnityEngine;

//Classe pour allumer et éteindre les lumières d'un réverbère
//Lumières concernées : planes lumineux, lumière ponctuelle, spotlight
//Lumière non concernée = lampe en elle même
public class ReverbereTest : MonoBehaviour {
	private GameObject halo;
	private GameObject lanterne;
	private GameObject ponctuelle;
	private GameObject projecteur;

	// Use this for initialization
	void Start ()
	{
		// The four child names must match exactly, or the lookup gives null and Start throws.
		halo = gameObject.transform.FindChild("halo").gameObject;
		lanterne = gameObject.transform.FindChild("Lumière lampe").gameObject;
		ponctuelle = gameObject.transform.FindChild("Point light").gameObject;
		projecteur = gameObject.transform.FindChild("Spotlight").gameObject;

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//Méthode principale, on active/désactive les lampes concernées
	public void SwitchReverbere()
	{
		if(halo.activeSelf)
		{
			halo.SetActive(false);
			lanterne.SetActive(false);
			ponctuelle.SetActive(false);
			projecteur.SetActive(false);
		}else
		{
			halo.SetActive(true);
			lanterne.SetActive(true);
			ponctuelle.SetActive(true);
			projecteur.SetActive(true);
		}
	}
}
