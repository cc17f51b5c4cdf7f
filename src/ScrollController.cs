/*
 * Drives the intro from a scroll view. OnScrollChange takes the normalized scroll position, where
 * 1 is the top, and moves every intro camera. It also swaps the first camera's depth around the
 * halfway point and ramps a shader value and the first text's alpha over configured scroll ranges.
 * The first real scroll hides the instructions and starts the music, once. The static instance
 * gives IntroCameraController the camera end points, and UpdateScrollHeight resizes the scroll
 * panel to the screen's aspect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour
{
	public Vector3 cameraHighestPosition;
	public Vector3 cameraLowestPosition;

	[SerializeField]
	float scrollHeightFactor = 1f;

	[SerializeField]
	IntroCameraController[] cameraController;

	public static ScrollController instance { get; private set; }

	[Header( "Despair tableau 1" )]
	[SerializeField]
	Material despairMaterial;

	[SerializeField]
	RectTransform scrollPanelTransform;

	[Header( "Début" )]
	[SerializeField]
	private Animator instructionsAnimator;
	[SerializeField]
	private CanvasGroup firstTextCanvasGroup;

	[SerializeField]
	private float despairStart = 0.1f;

	[SerializeField]
	private float despairEnd = 0.4f;

	[SerializeField]
	private float firstTextStart = 0.1f;

	[SerializeField]
	private float firstTextEnd = 0.15f;

	private bool cameraOrderChanged = false;
	private bool scrollStarted = false;

	void Awake()
	{
		instance = this;
		// The shader value is set to zero on load and again on destroy, so it starts and ends at
		// zero.
		despairMaterial.SetFloat( "_ProgressionValue", 0 );
	}

	// Use this for initialization
	void Start()
	{
		PlayerPrefs.SetInt( "showChoiceMenu", 1 );

		UpdateScrollHeight();
	}

	private void OnDestroy()
	{
		despairMaterial.SetFloat( "_ProgressionValue", 0 );
	}

	public void OnScrollChange( Vector2 position )
	{
		// 1 - position.y is the distance scrolled from the top. Moves under 0.015 do not count as
		// starting.
		if ( !scrollStarted && ( 1 - position.y ) > 0.015f )
		{
			scrollStarted = true;
			instructionsAnimator.SetTrigger( "hide" );

			MusicManager.instance.StartBGM();
		}

		for (int i = 0; i<cameraController.Length; i++ )
		{
			cameraController[i].SetPosition( position.y );
		}

		// The flag makes each depth swap happen only once per crossing of 0.5 in either direction.
		if ( !cameraOrderChanged && position.y < 0.5f )
		{
			cameraController[0].GetComponent<Camera>().depth = -3;
			cameraOrderChanged = true;
		}

		if ( cameraOrderChanged && position.y > 0.5f )
		{
			cameraController[0].GetComponent<Camera>().depth = -1;
			cameraOrderChanged = false;
		}

		// Example with the defaults 0.1 and 0.4: y = 0.75 gives (0.25 - 0.1) / 0.3 = 0.5. The
		// result is clamped to [0, 0.6].
		float despairValue = Mathf.Min( 0.6f, Mathf.Max( 0, ( 1f / ( despairEnd - despairStart ) ) * ( 1 - position.y - despairStart ) ) );
		despairMaterial.SetFloat( "_ProgressionValue",  despairValue );


		// With the defaults 0.1 and 0.15, the text fades in over the 0.1 to 0.15 scroll span and
		// stays at 1 after it.
		firstTextCanvasGroup.alpha = Mathf.Min( 1f, Mathf.Max( 0, ( 1f / ( firstTextEnd - firstTextStart ) ) * ( 1 - position.y - firstTextStart ) ) );
	}

	public void UpdateScrollHeight()
	{
		float screenRatio = (float) Screen.width / (float) Screen.height;
		// A negative bottom offset extends the panel down by the root canvas height times aspect
		// times scrollHeightFactor. The scrollable length therefore grows with wider screens.
		scrollPanelTransform.offsetMin = new Vector2( 0, -( (RectTransform) scrollPanelTransform.root.transform ).sizeDelta.y * screenRatio * scrollHeightFactor );
	}
}
