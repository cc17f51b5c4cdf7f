using UnityEngine;

//Classe des objets réceptionnant les rafales de vent des pales
public class WindTarget : MonoBehaviour
{
	//S'il possède un rigidbody
	float time = 0;
	Vector3 force;
	//Si l'animation est en cours
	bool isAnimating;

	//Dans le cas contraire
	Vector3 originalRotation;
	Vector3 currentRotation;
	Vector3 currentForce;
	Vector3 targetForce;
	float dampeningForce = 0;
	float targetDampeningForce = 0;
	bool accelerating = false;

	// Use this for initialization
	void Start ()
	{
		//On récupère la rotation actuelle
		originalRotation = transform.localEulerAngles;
		currentRotation = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//Si le rigidbody est présent
		if(isAnimating)
		{
			// Objects with a rigidbody receive a force pulse. Others sway through rotation.
			if(rigidbody)
			{
				MovePhysics();
			}else
			{
				if(accelerating)
				{
					dampeningForce += Time.deltaTime;
					if(dampeningForce >= targetDampeningForce)
					{
						accelerating = false;
					}
				}
				
				MoveBones();
			}
		}
	}

	//Méthode de réception de l'évènement
	public void Launch(Vector3 f)
	{
		isAnimating = true;
		
		//Si le rigidbody est présent
		if(rigidbody)
		{
			force = f;
		}else
		{
			//On indique les valeurs de l'animation, permettant d'obtenir un dampening qui va tendre vers une valeur par rapport à la puissance de la rafale (source du vent)
			accelerating = true;
			// The sway ramps up over about one second, since dampening rises by deltaTime until it
			// reaches 1.
			targetDampeningForce = 1;
		}
	}

	//Méthode permettant un déplacement Physique de l'objet
	void MovePhysics()
	{
		// time runs at double rate over 1 second. The force ramps from 0 up to f at the
		// half-second mark, then back down to 0.
		time += Time.deltaTime * 2;
		
		if(time >= 2)
		{
			time = 0;
			isAnimating = false;
		}
		else if(time < 1)
		{
			rigidbody.AddForce(force * time);
		}
		else if(time >= 1)
		{
			rigidbody.AddForce((2 - time) * force);
		}
	}

	//Méthode permettant de modifier la rotation d'un objet
	void MoveBones()
	{
			if(!accelerating)
			{
				// The decay at 0.1 per second means a full sway fades out in about 10 seconds.
				dampeningForce -= 0.1f * Time.deltaTime;
				
				if(dampeningForce < 0)
				{
					dampeningForce = 0;
				}
			}
			
			// The sway is a sine of global time with a peak of 25 degrees times dampening, added
			// to originalRotation.
			currentRotation.x = (Mathf.Sin(Time.time)) * 25 * dampeningForce;

		transform.localEulerAngles = originalRotation + currentRotation;
	}
}
