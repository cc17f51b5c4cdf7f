/*
 * Fades an orb's vertex color from opaque to fully transparent, in blue or red, after
 * PlayColorAnimation resets the timer to 0. Start swaps in the orb mesh and leaves it transparent
 * blue. Update then steps UpdateColor each frame until the timer is clamped back to 1; at speed
 * 0.5 a fade lasts about two seconds.
 */
using UnityEngine;


public class ToggleColorController : MonoBehaviour {

	public Mesh orbMesh;
	private UniformVertexColor orbToggleColor;
	
	private Color redOrbColor;
	private Color redOrbTransparentColor;
	private Color blueOrbColor;
	private Color blueOrbTransparentColor;
	private bool isBlue;
	
	private float toggleColorTimer = 1;
	private float meshColorSpeed = 0.5f;
	
	
	// Use this for initialization
	void Start () {
		
		GetComponent<MeshFilter>().mesh = orbMesh;

		orbToggleColor = GetComponent<UniformVertexColor>();

		// Color is a struct, so each transparent copy gets its own alpha of 0 while the opaque one
		// keeps 1.
		redOrbColor = redOrbTransparentColor = new Color(0.6f,0.2f,0.2f,1f);
		redOrbTransparentColor.a = 0;
		blueOrbColor = blueOrbTransparentColor = new Color(0.2f,0.43f,0.71f,1f);
		blueOrbTransparentColor.a = 0;
		
		orbToggleColor.SetColor(blueOrbTransparentColor);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// A timer of exactly 1 means idle, which is why UpdateColor clamps to that value.
		if( toggleColorTimer != 1)
		{
			UpdateColor();
		}
	}
	
	public void PlayColorAnimation(bool _isBlue)
	{
		isBlue = _isBlue;
		toggleColorTimer = 0;
	}
	
	void UpdateColor()
	{
		toggleColorTimer += Time.deltaTime * meshColorSpeed;
		
		if(toggleColorTimer > 1)
		{
			toggleColorTimer = 1;	
		}
		
		if(isBlue)
		{
			orbToggleColor.SetColor(Color.Lerp(blueOrbColor,blueOrbTransparentColor, toggleColorTimer));
		}
		else
		{
			orbToggleColor.SetColor(Color.Lerp(redOrbColor,redOrbTransparentColor, toggleColorTimer));
		}
		
	}
	
}
