/*
 * Eases the scene lighting toward one of ten hour steps held in heure. Start snaps the ambient
 * color, the directional light's color and pitch, and the visible ray group straight to the chosen
 * hour. After that, each frame moves currentHeure toward the hour, and both gradients are sampled
 * from it. The light's pitch turns toward its angle for that hour, and when the hour changes the
 * ray groups are told to show or hide. The Space key steps the hour forward and keypad 0 toggles
 * the street lamps.
 */
using UnityEngine;

public class DayNightManager : MonoBehaviour
{
	public enum Heure
	{
		Heure1, Heure2, Heure3, Heure4, Heure5, Heure6, Heure7, Heure8, Heure9, Heure10
	};
	public Heure heure;
	private float currentHeure;
	public float speed = 0.1f;
	
	public Gradient colors;
	
	public GameObject directionalLight;
	public Gradient directionalLightColors;
	private Light lightComponent;
	
	/// <summary>
	/// These angles are indexed by the hour, so the array needs ten entries. Heure1 maps to 90
	/// degrees and Heure10 to 13.
	/// </summary>
	public float[] directionalLightAngles = {90f, 88f, 85f, 80f, 73f, 65f, 53f, 35f, 21f, 13f};
	public float RotationSpeed = 0.5f;
	
	public GameObject[] lightRays;
	private int currentLightRaysIndex;
	
	// Use this for initialization
	void Start ()
	{
		// Dividing the index by 9 maps hours 0 to 9 onto gradient positions 0 to 1. Heure4 (index
		// 3), for example, samples at 0.333.
		RenderSettings.ambientLight = colors.Evaluate((int)heure / 9.0f);
		currentHeure = (int)heure;
			
		
		directionalLight.SetActive(true);
		lightComponent = directionalLight.GetComponent<Light>();
		lightComponent.color = directionalLightColors.Evaluate((int)heure / 9.0f);
		directionalLight.transform.rotation = Quaternion.Euler(directionalLightAngles[(int)heure],
		                                                   directionalLight.transform.localEulerAngles.y,
		                                                   directionalLight.transform.localEulerAngles.z);
		
		// Rays are set up only when the array has an entry for the hour; otherwise
		// currentLightRaysIndex stays 0.
		if(lightRays.Length > (int)heure)
		{
			for(int i = 0; i < lightRays.Length; i++)
			{
				// Every ray object is activated first, then all but the current hour's are hidden
				// by message.
				lightRays[i].gameObject.SetActive(true);
	
				if(i != (int)heure)
				{
					lightRays[i].BroadcastMessage("disableLightRay");
				}
			}
			
			lightRays[(int)heure].BroadcastMessage("enableLightRay");
			
			currentLightRaysIndex = (int)heure;
		}
	}

	// Update is called once per frame
	void Update ()
	{	
		GetTestKey();
		
		SetAmbientLight();
		
		SetDirectionalLight();
		
		SetLightRays();
	}
	
	void SetAmbientLight()
	{
		// currentHeure moves by deltaTime times speed and is clamped once it passes the target.
		// With speed 0.1, going from index 0 to 3 takes about 30 seconds.
		if(currentHeure > (int)heure)
		{
			currentHeure -= Time.deltaTime * speed;
			RenderSettings.ambientLight = colors.Evaluate(currentHeure / 9.0f);
			
			if(currentHeure < (int)heure)
			{
				currentHeure = (int)heure;
			}
		}
		else if(currentHeure < (int)heure)
		{
			currentHeure += Time.deltaTime * speed;
			RenderSettings.ambientLight = colors.Evaluate(currentHeure / 9.0f);

			if(currentHeure > (int)heure)
			{
				currentHeure = (int)heure;
			}
		}
	}
	
	void SetDirectionalLight()
	{
		// Pitch turns at RotationSpeed degrees per second. Once it passes the target, the rotation
		// snaps to the exact angle so it cannot oscillate.
		if(directionalLight.transform.localEulerAngles.x > directionalLightAngles[(int)heure])
		{
			directionalLight.transform.Rotate(-Time.deltaTime * RotationSpeed, 0, 0, Space.Self);
			
			if(directionalLight.transform.localEulerAngles.x < directionalLightAngles[(int)heure])
			{
					directionalLight.transform.rotation = Quaternion.Euler(directionalLightAngles[(int)heure],
				                                                       directionalLight.transform.localEulerAngles.y,
				                                                       directionalLight.transform.localEulerAngles.z);
			}
		}
		else if(directionalLight.transform.localEulerAngles.x < directionalLightAngles[(int)heure])
		{
			directionalLight.transform.Rotate(Time.deltaTime * RotationSpeed, 0, 0, Space.Self);
			
			if(directionalLight.transform.localEulerAngles.x > directionalLightAngles[(int)heure])
			{
				directionalLight.transform.rotation = Quaternion.Euler(directionalLightAngles[(int)heure],
				                                                       directionalLight.transform.localEulerAngles.y,
				                                                       directionalLight.transform.localEulerAngles.z);
			}
		}
		
		// The color follows currentHeure rather than the pitch, so it keeps pace with the ambient
		// light.
		lightComponent.color = directionalLightColors.Evaluate(currentHeure / 9.0f);
	}
	
	void SetLightRays()
	{
		// This runs once per hour change. If the array is shorter than the hour, no group is
		// enabled but all others are still disabled.
		if(currentLightRaysIndex != (int)heure)
		{
			if(lightRays.Length > (int)heure)
			{
				lightRays[(int)heure].BroadcastMessage("enableLightRay");
			}
			
			for(int i = 0; i < lightRays.Length; i++)
			{
				
				if(i != (int)heure)
				{
					lightRays[i].BroadcastMessage("disableLightRay");
				}
			}
			
			currentLightRaysIndex = (int)heure;
		}
	}
	
	void GetTestKey()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// Stepping past Heure10 wraps to Heure1 (value 0).
			heure = heure != Heure.Heure10 ? heure + 1 : 0;
		}
		
		if(Input.GetKeyDown(KeyCode.Keypad0))
		{
			SwitchLights();	
		}
	}

	void SwitchLights()
	{
		// The message reaches every object under the one named "Niveau 1", and each receiver
		// toggles its own lamps.
		GameObject.Find("Niveau 1").BroadcastMessage("SwitchReverbere");
	}
}
