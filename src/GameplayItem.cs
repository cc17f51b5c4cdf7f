/*
 * Drives one puzzle object whose Type picks how it reacts to waves: Action queues each active wave
 * with the GameplayManager, and DoAction later applies every queued wave and empties the queue. An
 * iced item spends a wave melting its ice before its type behaviour applies. A Cloche is pushed by
 * physics and later eased back to its start pose by Init and Update. A Statue relaunches its own
 * wave, and CompareStatues stops it when the statues feeding it are the ones it feeds. Pause and
 * resume save and restore Cloche physics and freeze the Statue animator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class GameplayItem : MonoBehaviour, IPausable
{
	public enum Type { Cloche, Reflecteur, Sourdine, Silencieux, Clone, Statue };
	public Type type;

	/// <summary>
	/// Read in Start only when no MovingItem is present: false adds FixedItem and disables the
	/// collider, true adds a configured MovableItem.
	/// </summary>
	public bool isMovable;
	[Header("General")]
	public GameObject model;
	public GameObject particleSystem;
	public GameObject particleSystem2;
	public GameObject soundEffect;
	public GameObject soundEffect2;
	
	[Header("Silencer")]
	public ToggleColorController orbToggle;
	public ParticleSystem redPS;
	public ParticleSystem bluePS;

	[Header("Statue")]
	public WaveController wave;
	public Transform gearTransform1;
	public Transform gearTransform2;
	public float gearsRotationSpeed = 1f;
	public SkinnedMeshRenderer statueRenderer;
	public Material turnedOnStatueMaterial;

	[Header("Ice")]
	public MeshRenderer iceMeshRenderer;
	public ParticleSystem iceParticleSystem;
	public ParticleSystem iceParticleSystem2;
	public AudioSource iceSound;

	private GameplayManager gameplayManager;

	//Gestion de la retombee de la cloche
	private Vector3 modelPositionInit; 
	/// <summary>
	/// Easing state for the Cloche: Init stores the pose it starts from, and Update moves it back
	/// to the Awake pose while t runs from 0 to 1 over one second.
	/// </summary>
	private Vector3 modelRotationInit;
	private Vector3 modelPositionMax;
	private Vector3 modelRotationMax;
	private Vector3 modelCurrentRotation;
	private float t;
	private bool reinit;

	/// <summary>
	/// Waves recorded by Action and consumed by DoAction; a wave added twice is applied twice.
	/// </summary>
	private List<WaveController> actionOrigins;
	
	private Material statueInitialMaterial;

	//Variables de gestion de la pause
	private Vector3 savedVelocity;
	private Vector3 savedAngularVelocity;

	private Animator animator;
	private bool isStatueWorking = false;
	private bool isPaused = false;

	/// <summary>
	/// Set in Awake whenever an ice renderer is assigned, so every iced item starts frozen.
	/// </summary>
	private bool isFrozen = false;
	private bool hasBeenUnfrozen = false;

	//Gestion de la statue
	private List<GameplayItem> TouchedStatuesThisFrame;
	private List<GameplayItem> TouchingStatuesThisFrame;
	
	//Gestion du clic en aveugle

	private Timer clickTimer;
	/// <summary>
	/// Cooldown flag for the blind click: while true, no new press is timed, and Update clears it
	/// 0.5 s after a successful click.
	/// </summary>
	private bool waitUntilNextClick = false;

	void Awake ()
	{
		actionOrigins = new List<WaveController>();
		TouchedStatuesThisFrame = new List<GameplayItem>();
		TouchingStatuesThisFrame = new List<GameplayItem>();
		
		if (type == Type.Cloche)
		{
			// Captured before InitPosition or any physics moves the model, so the easing always
			// returns to this pose.
			modelPositionInit = model.transform.localPosition;
			modelRotationInit = model.transform.localEulerAngles;
		}
		else if(type == Type.Clone || type == Type.Statue)
			animator = model.GetComponent<Animator>();

		if(iceMeshRenderer != null)
			isFrozen = true;

		clickTimer = new Timer ();

		InitPosition ();
	}

	void Start()
	{
		if(soundEffect != null)
			soundEffect.GetComponent<AudioSource>().volume *= SettingsManager.instance.GetEffectsVolume();

		if(soundEffect2 != null)
			soundEffect2.GetComponent<AudioSource>().volume *= SettingsManager.instance.GetEffectsVolume();

		if(iceSound != null)
			iceSound.volume *= SettingsManager.instance.GetEffectsVolume();

		RegisterToPauseManager ();

		if (!GetComponent<MovingItem> ()) {
			if (!isMovable) {
				gameObject.AddComponent<FixedItem> ();
				GetComponent<CapsuleCollider>().enabled = false;
				if (type == Type.Clone)
					animator.SetLayerWeight (1, 0f);
				else if (type == Type.Statue)
					animator.SetBool ("hovering", false);
			} else {
				MovableItem movableItem = gameObject.AddComponent<MovableItem> ();
				if (type == Type.Cloche)
					movableItem.model = model.transform.FindChild ("Model").gameObject;
				else
					movableItem.model = model;
				if (type == Type.Clone || type == Type.Statue)
					movableItem.hovers = false;
				if (type == Type.Cloche)
					movableItem.verticalAmplitude = 0.25f;
				else
					movableItem.verticalAmplitude = 0.2f;
				movableItem.verticalSpeed = 50f;
				movableItem.circularSpeed = 35f;
				movableItem.Initialize ();
			}
		}

		if (type == Type.Statue) {
			// Kept so Reinit and CompareStatues can restore the unlit look.
			statueInitialMaterial = statueRenderer.material;
			wave.SetGameplayItemController(this);
		}
	}
	
	void Update () 
	{
		if (type == Type.Cloche && reinit)
		{
			t += Time.deltaTime;

			// SmoothStep clamps t to [0,1], so a frame that overshoots lands exactly on the start
			// pose; at t = 0.25 the weight is 0.15625. LerpAngle takes the short way round, so
			// 350° to 10° passes through 0°.
			modelCurrentRotation.x = Mathf.LerpAngle(modelRotationMax.x, modelRotationInit.x, Mathf.SmoothStep(0, 1, t));
			modelCurrentRotation.y = Mathf.LerpAngle(modelRotationMax.y, modelRotationInit.y, Mathf.SmoothStep(0, 1, t));
			modelCurrentRotation.z = Mathf.LerpAngle(modelRotationMax.z, modelRotationInit.z, Mathf.SmoothStep(0, 1, t));
			model.transform.localEulerAngles = modelCurrentRotation;

			model.transform.localPosition = Vector3.Lerp(modelPositionMax, modelPositionInit, Mathf.SmoothStep(0, 1, t));
			// On arrete tout une fois que la cloche est redescendue
			if (t >= 1) 
			{
				reinit = false;
				// Only here does physics get the Cloche back after Init made it kinematic.
				model.GetComponent<Rigidbody> ().isKinematic = false;
			}

		}

		if(type == Type.Statue && isStatueWorking && !isPaused)
		{
			// The two gears turn opposite ways at gearsRotationSpeed degrees per second, and stop
			// while paused.
			gearTransform1.Rotate(
				Vector3.up,
				Time.deltaTime * gearsRotationSpeed,
				Space.World
			);
			
			gearTransform2.Rotate(
				Vector3.up,
				-Time.deltaTime * gearsRotationSpeed,
				Space.World
			);
		}

		// CompareStatues clears both lists, so each frame's contacts are judged once.
		if(TouchedStatuesThisFrame.Count > 0 || TouchingStatuesThisFrame.Count > 0)
			CompareStatues();

		//reactiver le clic en aveugle
		if(waitUntilNextClick && clickTimer.GetElapsedTimeSecs() > 0.5)
		{
			waitUntilNextClick = false;
			clickTimer.Stop();
		}
	}

	void OnMouseDown()
	{
		if(type == Type.Cloche)
		{
			// Holding the Cloche makes it kinematic so physics does not move it during the press.
			model.GetComponent<Rigidbody>().isKinematic = true;

			//clic en aveugle
			if (WorldManager.instance.IsBlindRuleActive() && !waitUntilNextClick)
			{
				clickTimer.Start();
			}
		}
	}

	void OnMouseUpAsButton()
	{
		//clic en aveugle
		if (WorldManager.instance.IsBlindRuleActive() && clickTimer.running && !waitUntilNextClick)
		{
			clickTimer.Stop();
			// A press released in under 0.2 s counts as a blind click; the timer is restarted to
			// measure the 0.5 s cooldown that Update checks.
			if(clickTimer.GetElapsedTimeSecs() < 0.2f)
			{
				MusicManager.instance.SilenceVolumeInBlindMode();
				particleSystem.GetComponent<ParticleSystem> ().Play();
				soundEffect.GetComponent<AudioSource> ().Play ();
				waitUntilNextClick = true;
				clickTimer.Start();
			}
		}
	}

	void OnMouseUp()
	{
		// Physics is not returned while the Cloche is easing back or the game is paused, since
		// those paths own the kinematic state.
		if(type == Type.Cloche && !reinit && !isPaused)
		{
			model.GetComponent<Rigidbody>().isKinematic = false;
		}
	}

	public void Action (WaveController waveController)
	{
		// A Clone never records a wave, and inactive waves are ignored.
		if (type != Type.Clone && (waveController.GetWaveActive ())) 
		{
			actionOrigins.Add (waveController);
			gameplayManager.AddAction (gameObject, waveController);
		}
	}

	public void DoAction()
	{
		foreach (WaveController waveController in actionOrigins) 
		{
			// Melting uses up only the first queued wave; later waves in the same call reach the
			// type branch because isFrozen is now false.
			if(isFrozen)
			{
				iceMeshRenderer.enabled = false;
				iceParticleSystem.Play();
				isFrozen = false;
				iceSound.Play();

				if (SettingsManager.instance.GetPauseObjects())
				{
					gameplayManager.PauseItems(0.4);
				}
			}
			else if (type == Type.Cloche) 
			{
				Vector3 forceDirection = new Vector3 ();
				// The push is horizontal, away from the wave source when GetWaveDirection is true
				// and toward it otherwise. Item at x=2, source at x=0 gives (2,0,0), normalised to
				// (1,0,0), so the force is 100 along x; coinciding positions give a zero vector
				// and no push.
				if (waveController.GetWaveDirection ())
					forceDirection = new Vector3 (transform.position.x - waveController.gameObject.transform.position.x, 0, transform.position.z - waveController.gameObject.transform.position.z);
				else
					forceDirection = new Vector3 (-transform.position.x + waveController.gameObject.transform.position.x, 0, -transform.position.z + waveController.gameObject.transform.position.z);
				forceDirection.Normalize ();
				model.GetComponent<Rigidbody> ().AddForce (forceDirection * 100f);
				particleSystem.GetComponent<ParticleSystem> ().Play();
				soundEffect.GetComponent<AudioSource> ().Play ();
			} 
			else if (type == Type.Reflecteur) 
			{
				particleSystem.GetComponent<ParticleSystem> ().Play();
				soundEffect.GetComponent<AudioSource> ().Play ();

				if (SettingsManager.instance.GetPauseObjects())
				{
					gameplayManager.PauseItems(0.5);
				}

				// A silenced wave is made audible again before its direction is reversed.
				if (waveController.IsWaveSilenced())
					waveController.ToggleWave();
				
				waveController.ChangeWaveDirection();
			} 
			else if (type == Type.Silencieux) 
			{
				if (SettingsManager.instance.GetPauseObjects())
				{
					gameplayManager.PauseItems(0.8);
				}

				waveController.ToggleWave();
				
				// The effect follows the state after toggling: a now-silenced wave plays red, an
				// audible one plays blue.
				if (waveController.IsWaveSilenced()) {
					redPS.Play();
					soundEffect2.GetComponent<AudioSource>().Play();
					orbToggle.PlayColorAnimation(false);
				} else {
					bluePS.Play();
					soundEffect.GetComponent<AudioSource>().Play();
					orbToggle.PlayColorAnimation(true);
				}
			}
			else if (type == Type.Sourdine) 
			{
				// The Sourdine and the Statue ignore waves that are already silenced.
				if (!waveController.IsWaveSilenced())
				{
					particleSystem.GetComponent<ParticleSystem>().Play();
					soundEffect.GetComponent<AudioSource>().Play();
					if (SettingsManager.instance.GetPauseObjects())
					{
						gameplayManager.PauseItems(0.5);
					}
					waveController.SuppressWave(0, 4);
				}
			}
			else if (type == Type.Statue) 
			{
				if(!waveController.IsWaveSilenced())
				{
					waveController.OnWaveStopped();
					statueRenderer.material = turnedOnStatueMaterial;
					isStatueWorking = true;
					particleSystem2.GetComponent<ParticleSystem>().Play ();
					particleSystem.GetComponent<ParticleSystem>().Play();
					soundEffect.GetComponent<AudioSource>().Play();
					if(SettingsManager.instance.GetPauseObjects())
					{
						gameplayManager.PauseItems(0.5);
					}
					waveController.SuppressWave(0, 8);
					animator.SetBool ("conducting", true);
					// The Statue's own wave is restarted if still running, otherwise launched
					// fresh.
					if(wave.GetWaveActive())
					{
						wave.ReLaunchWave();
					}
					else
					{
						wave.LaunchWave();
					}
					wave.AddItemPassed(1);
					// Records a wave that came from another Statue, for CompareStatues to check.
					if(waveController.GetGameplayItem() != null && waveController.GetGameplayItem().type == Type.Statue)
						AddTouchingStatue(waveController.GetGameplayItem());
				}
			}
		}
		actionOrigins.Clear ();
	}

	public void RingBell()
	{
		if (type == Type.Cloche) 
		{
			// In blind mode the Cloche is heard but not shown.
			if (!WorldManager.instance.IsBlindRuleActive())
			{
				particleSystem.GetComponent<ParticleSystem> ().Play ();
			}
			soundEffect.GetComponent<AudioSource> ().Play ();
		}
	}

	//Start de la gestion de la retombee de la cloche
	public void Init()
	{
		if (type == Type.Cloche) 
		{
			// Calls made while already easing are ignored, so the start pose is not reset mid-way.
			if(!reinit)
			{
				// A paused Cloche is already kinematic, so it is made dynamic first so the zeroing
				// below applies to a non-kinematic body, then frozen for the easing.
				if(isPaused)
				{
					model.GetComponent<Rigidbody>().isKinematic = false;
				}
				model.GetComponent<Rigidbody>().velocity = Vector3.zero;
				model.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				model.GetComponent<Rigidbody>().isKinematic = true;
				modelPositionMax = model.transform.localPosition;
				modelRotationMax = model.transform.localEulerAngles;
				modelCurrentRotation = new Vector3 ();
				reinit = true;
				t = 0;
			}  
		}
	}
	//End de la gestion de la retombee de la cloche

	public void OnItemPassed(int value, WaveController wave)
	{
		// Decides which items count the wave as passed: the Cloche and Silencieux always; the
		// Sourdine, Statue and Reflecteur while frozen; the Sourdine and Statue also when the wave
		// is silenced. A Clone never counts.
		if(type == Type.Cloche || type == Type.Silencieux
			|| ((type == Type.Sourdine || type == Type.Statue || type == Type.Reflecteur) && isFrozen)
			|| ((type == Type.Sourdine || type == Type.Statue) && wave.IsWaveSilenced()))
			wave.AddItemPassed(value);
	}

	public void ReinitOrigins()
	{
		actionOrigins.Clear ();
	}

	public void RemoveOrigin(WaveController origin)
	{
		actionOrigins.Remove(origin);
	}

	public void Reinit(bool reinitIce = true)
	{
		if(iceMeshRenderer != null && reinitIce)
		{
			// The refreeze effect plays only if the ice had actually melted.
			if(!isFrozen)
				iceParticleSystem2.Play();
			iceMeshRenderer.enabled = true;
			isFrozen = true;
			hasBeenUnfrozen = false;
		}

		if (type == Type.Clone)
			animator.SetBool ("Conduct", false);

		else if (type == Type.Statue) 
		{
			statueRenderer.material = statueInitialMaterial;
			particleSystem2.GetComponent<ParticleSystem>().Stop();
			isStatueWorking = false;
			animator.SetBool("conducting",false);
		}
	}

	public void LaunchClone()
	{
		if (type == Type.Clone)
			animator.SetBool ("Conduct", true);
	}

	public void OnMoved()
	{
		gameplayManager.InfobulleOnObjectMoved ();
	}

	public void AddTouchedStatue(GameplayItem gpi)
	{
		TouchedStatuesThisFrame.Add(gpi);
	}

	public void AddTouchingStatue(GameplayItem gpi)
	{
		TouchingStatuesThisFrame.Add(gpi);
	}

	public void CompareStatues()
	{
		// Touching statues this one did not also touch this frame. Touching {B} and touched {B}
		// gives an empty list, so the statue shuts off its wave; touching {B, C} and touched {B}
		// leaves {C}, and it keeps working.
		List<GameplayItem> exceptList = TouchingStatuesThisFrame.Except(TouchedStatuesThisFrame).ToList();
		
		if(exceptList.Count == 0 && TouchingStatuesThisFrame.Count != 0)
		{
			wave.SuppressWave(0.5f, 3);
			statueRenderer.material = statueInitialMaterial;
			isStatueWorking = false;
			particleSystem2.GetComponent<ParticleSystem>().Stop ();
			animator.SetBool ("conducting", false);
		}
		TouchedStatuesThisFrame.Clear();
		TouchingStatuesThisFrame.Clear();
	}

	public void SetGameplayManager(GameplayManager gpm)
	{
		gameplayManager = gpm;
	}

	public bool IsFrozen()
	{
		return isFrozen;
	}

	void OnEnable()
	{
		// Repeats Start's hover setup when the object is re-enabled; animator is already set
		// because Awake runs first.
		if (!isMovable) {
			if (type == Type.Clone)
				animator.SetLayerWeight (1, 0f);
			else if (type == Type.Statue)
				animator.SetBool ("hovering", false);
		}
	}

	public void InitPosition()
	{
		// Fixes the local height at 0.77, then snaps world x and z with
		// CustomMath.GetClosestMultiple at step 0.5.
		transform.localPosition = new Vector3 (transform.localPosition.x, 0.77f, transform.localPosition.z);
		transform.position = new Vector3 (CustomMath.GetClosestMultiple (transform.position.x, 0.5f), transform.position.y, CustomMath.GetClosestMultiple (transform.position.z, 0.5f));
	}

	public void UnFreeze()
	{
		// Only raises the flag; isFrozen and the ice visuals are unchanged.
		hasBeenUnfrozen = true;
	}

	public bool HasBeenUnfrozen()
	{
		return hasBeenUnfrozen;
	}

	#region IPausable implementation

	public void OnPauseGame ()
	{
		isPaused = true;

		if(type == Type.Cloche)
		{
			// Stored so OnResumeGame can give the Cloche back its motion.
			savedVelocity = model.GetComponent<Rigidbody>().velocity;
			savedAngularVelocity = model.GetComponent<Rigidbody>().angularVelocity;
			model.GetComponent<Rigidbody>().isKinematic = true;
		}

		if (type == Type.Statue)
			animator.speed = 0;
	}

	public void OnResumeGame ()
	{
		isPaused = false;

		// A bell easing back to rest stays kinematic; the lerp hands physics back when it ends.
		if(type == Type.Cloche && !reinit)
		{
			model.GetComponent<Rigidbody>().isKinematic = false;
			// VelocityChange applies the saved velocity at once, ignoring mass, on a body that was
			// kinematic.
			model.GetComponent<Rigidbody>().AddForce(savedVelocity, ForceMode.VelocityChange);
			model.GetComponent<Rigidbody>().AddTorque(savedAngularVelocity, ForceMode.VelocityChange);
		}

		if (type == Type.Statue)
			animator.speed = 1;
	}

	public void RegisterToPauseManager ()
	{
		// Called from Start, so pausing reaches this item only once Start has run.
		PauseManager.instance.RegisterPausable (this);
	}
	
	#endregion
}
