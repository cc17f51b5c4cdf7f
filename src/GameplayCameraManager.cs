/*
 * Fits the orthographic camera to the screen so the visible width stays fixed, and scales the
 * background, fx plane and overlays to fill the view. Update refits everything when the screen
 * size changes and keeps enlarging the view once FlyAway is called. It also runs the menu blur.
 * BlurCamera(true) renders one still frame through Blur onto an overlay and fades a dark layer in.
 * BlurCamera(false) hides that frame and fades the layer out. Every refit records CameraPanner's
 * bounds again.
 */
using UnityEngine;

public class GameplayCameraManager : MonoBehaviour
{
	public MeshRenderer overlayRenderer;
	public MeshRenderer overlayRenderer2;
	public BoxCollider menuOverlayCollider;
	public Transform background;
	public Transform menuGradient;
	
	[Header("Secondary fx camera")]
	public Camera fxCamera;
	public Transform fxPlane;
	
	[Header("Stars")]
	public Transform backgroundParalaxed;
	public float paralaxFactor = 0.1f;
	
	public float referenceRatio = 0.75f;

	private Vector2 screenSize;
	private float screenRatio;
	private float initialSize;
	private bool blurCamera = false;
	/// <summary>
	/// Any change to the view size sets this flag, Update applies the resize, and
	/// UpdateBackgroundSize clears the flag.
	/// </summary>
	private bool updateBackgroundSizeNextFrame = true;
	public float menuOverlaySpeed = 5f;
	private Blur blurEffect;
	private float blurTimer = 0f;

	Color overlayColor = new Color(0f, 0f, 0f, 0.75f);
	Color transparentColor = new Color(0f, 0f, 0f, 0f);

    Color currentOverlayColor;

    bool flyAway;
    float flyAwayAcceleration;

	void Awake()
	{
		initialSize = camera.orthographicSize;
		blurEffect = GetComponent<Blur>();
	}

	void Start()
	{
		SetScreenSize();
		UpdateCameraSize();
	}

	void Update()
	{
        if(flyAway)
        {
            // The growth rate rises by 0.007 per second and is added to the size every frame, so
            // the zoom-out keeps speeding up.
            flyAwayAcceleration += Time.deltaTime * 0.007f;
            camera.orthographicSize += flyAwayAcceleration;
            if(fxCamera != null)
            {
                fxCamera.orthographicSize += flyAwayAcceleration;
            }
            OverlayController.instance.PlanUpdateSize();
            updateBackgroundSizeNextFrame = true;
        }

		if(screenSize.x != Screen.width || screenSize.y != Screen.height)
		{
			SetScreenSize();
			UpdateCameraSize();
		}

		// Camera blur
		if(blurCamera && blurTimer < 1f)
		{
			// The snapshot is taken only on the first frame after BlurCamera(true), when the timer
			// was reset to 0.
			if(blurTimer <= 0f)
			{
				blurEffect.enabled = true;	
				// The previous snapshot is the overlay's texture; the camera's target is already null.
				RenderTexture previous = overlayRenderer.material.mainTexture as RenderTexture;
				if(previous)
					previous.Release();
				
				RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
				rt.name = Time.realtimeSinceStartup.ToString();
				rt.isPowerOfTwo = false;
				rt.Create();
				camera.targetTexture = rt;				
				
				// The camera renders once with Blur on into rt. After that, the overlay shows this
				// still image and the effect is turned off.
				camera.Render();
				overlayRenderer.material.mainTexture = rt;
				
				camera.targetTexture = null;
				blurEffect.enabled = false;
				
				overlayRenderer.enabled = true;
				overlayRenderer2.enabled = true;
			}
			
			// With menuOverlaySpeed 5 the fade takes 0.2 s, and Color.Lerp clamps values past 1.
			blurTimer += Time.deltaTime * menuOverlaySpeed;
			overlayRenderer2.material.color = Color.Lerp(transparentColor, overlayColor, blurTimer);
		}
		else if(!blurCamera && blurTimer < 1f)
		{	
			if(blurTimer <= 0f)
			{
				overlayRenderer.enabled = false;		
			}
			
			blurTimer += Time.deltaTime * menuOverlaySpeed;
			
			overlayRenderer2.material.color = Color.Lerp(overlayColor, transparentColor, blurTimer);
		}
		else if(overlayRenderer.enabled && !blurCamera)
		{
			overlayRenderer2.enabled = false;
		}
		
		if(updateBackgroundSizeNextFrame)
		{
			UpdateBackgroundSize();
			
			if(fxPlane != null)
			{
				UpdateFxPlaneSize();	
			}
			
			UpdateOverlaySize();
		}		
	}

	void SetScreenSize()
	{
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		screenRatio = screenSize.x / screenSize.y;
		
		OverlayController.instance.PlanUpdateSize();
		
		updateBackgroundSizeNextFrame = true;
	}

	void UpdateCameraSize()
	{	
		// The size equals initialSize × referenceRatio / aspect, which keeps the visible width at
		// 2 × initialSize × referenceRatio. For example, initialSize 5 on a 1024×768 screen gives
		// about 2.81, keeping 7.5 units across.
		camera.orthographicSize = initialSize / ((screenSize.x / screenSize.y) / (referenceRatio));
		
		if(fxCamera)
		{
			fxCamera.orthographicSize = camera.orthographicSize;
			
			if(fxCamera.targetTexture)
				fxCamera.targetTexture.Release();
			
			// The fx camera renders into a texture at half the screen resolution, and fxPlane
			// displays it.
			RenderTexture rt = new RenderTexture((int)(screenSize.x/2), (int)(screenSize.y/2), 24);
			rt.name = Time.realtimeSinceStartup.ToString();
			rt.isPowerOfTwo = false;
			rt.Create();
			fxCamera.targetTexture = rt;				
			
			fxCamera.Render();
			
			fxPlane.renderer.material.SetTexture("_MainTex", rt);
		}
		
		// The view size has changed, so the panner records its allowed rectangle again.
		CameraPanner.instance.Initialize();
	}
	
	public void BlurCamera(bool b)
	{
		blurCamera = b;
		blurTimer = 0;
		menuOverlayCollider.enabled = b;
	}

    public void FlyAway()
    {
        flyAway = true;
    }

	void UpdateBackgroundSize()
	{
		updateBackgroundSizeNextFrame = false;
		
		Vector3 goScale;
		goScale = new Vector3();
		
		goScale.y = 2f * camera.orthographicSize;
		goScale.x = goScale.y * camera.aspect;
		
		background.localScale = goScale;
		
		if(menuGradient)
		{
			// A strip one 5.5th of the view height is placed at the bottom edge of the view.
			menuGradient.localScale = new Vector3(goScale.x, goScale.y/5.5f, 1f);
			menuGradient.localPosition = new Vector3(0f, -camera.orthographicSize, menuGradient.localPosition.z);
		}
	}
	
	void UpdateFxPlaneSize()
	{
		Vector3 goScale;
		goScale = new Vector3();
		
		goScale.y = 2f * camera.orthographicSize;
		goScale.x = goScale.y * camera.aspect;
		
		fxPlane.localScale = goScale;
	}

	void UpdateOverlaySize()
	{
		Vector3 goScale;
		goScale = new Vector3();
		
		goScale.y = 2f * camera.orthographicSize;
		goScale.x = goScale.y * camera.aspect;
		
		overlayRenderer.gameObject.transform.localScale = goScale;
		overlayRenderer2.gameObject.transform.localScale = goScale;
	}
	
	public void MoveBackgroundStars(float angle)
	{
		if(backgroundParalaxed != null)
		{
			// Turns the stars around y by angle × paralaxFactor, so with the default factor, 90
			// gives 9°.
			backgroundParalaxed.localEulerAngles = Vector3.up * angle * paralaxFactor;
		}
	}
	
	/// <summary>
	/// Performs the same resizing as the deferred path, but immediately, and also matches the fx
	/// camera size.
	/// </summary>
	public void OnSizeChange()
	{
		UpdateBackgroundSize();
		
		if(fxPlane != null)
		{
			UpdateFxPlaneSize();	
		}
		
		UpdateOverlaySize();
		
		if(fxCamera)
		{
			fxCamera.orthographicSize = camera.orthographicSize;
		}
	}
}
