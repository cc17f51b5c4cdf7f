using UnityEngine;

/// <summary>
/// Makes a sprite's alpha drift between random levels taken from minOpacity to maxOpacity.
/// </summary>
public class LightrayController : MonoBehaviour, IPausable 
{
    private bool isPaused;

	/// <summary>
	/// Opacities are on a 0 to 255 scale and are divided by 255 into Unity's 0 to 1 alpha. For
	/// example, 100 becomes about 0.39.
	/// </summary>
	public float minOpacity = 100;
	public float maxOpacity = 200;

	private float currentOpacity;
	private SpriteRenderer spriteRenderer;

	private float t = 0;
	private float oldOpacity;
	private float newOpacity;
	public float speed = 2;

	// Use this for initialization
	void Start ()
    {
        RegisterToPauseManager();

		//On genère une opacité aléatoire
		currentOpacity = Random.Range(minOpacity / 255, maxOpacity / 255);
		spriteRenderer = GetComponent<SpriteRenderer>();

        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, currentOpacity);

		// Setting t to 1 makes the first Update choose a new target right away.
		t = 1;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!isPaused)
        {
            //Test pour changer l'opacité
            if (t >= 1)
            {
                SetOpacityChange();
            }
            else
            {
                ChangeOpacity();
            }
        }
	}

	//Génère l'opacité souhaitée ainsi qu'un chemin pour l'atteindre
	void SetOpacityChange()
	{
		oldOpacity = currentOpacity;
		newOpacity = Random.Range(minOpacity / 255, maxOpacity / 255);
		
		t = 0;
	}

	//Fait monter et descendre l'opacité en fonction du chemin généré
	void ChangeOpacity()
	{
		// Each leg starts from the last value reached, so there are no jumps. At speed 2, a leg
		// lasts 0.5 seconds.
		currentOpacity = Mathf.Lerp(oldOpacity, newOpacity, t);
		spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, currentOpacity);

		t += Time.deltaTime * speed;
	}

    public void OnPauseGame()
    {
        isPaused = true;
    }

    public void OnResumeGame()
    {
        isPaused = false;
    }

    // Received from DayNightManager's broadcasts: only the rays of the current hour are drawn.
    public void enableLightRay()
    {
        GetComponent<SpriteRenderer>().enabled = true;
    }

    public void disableLightRay()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    public void RegisterToPauseManager()
    {
        PauseManager.instance.RegisterPausable(this);
    }
}
