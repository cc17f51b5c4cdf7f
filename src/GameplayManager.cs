/*
 * Runs one puzzle level. Start gathers the gameplay items, bell colours and waves, and parses the
 * level's pattern string into groups of bell numbers. RingPattern shows that pattern to the player
 * one group per timer tick. LaunchWaves fires the waves, and waves report each item they reach
 * through AddAction. Update batches those hits, checks them against the pattern and drives a timed
 * victory sequence; any mismatch goes through WrongPattern, which resets the level so the player
 * can try again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class GameplayManager : MonoBehaviour {

	private Animator menuAnimator;
	private Animator fugueAnimator;
	/// <summary>
	/// Frame counter for batching bell hits: -1 means no batch is open, AddAction opens one at 0,
	/// and Update processes the batch once the counter reaches actionFramesMaxDelay.
	/// </summary>
	private int actionFramesDelay = -1;
	private int actionFramesMaxDelay;

	public GameObject fugue;
	public GameObject[] gameplayItems;
	public string pattern;

	public BellsListManager bellsListManager;


	private FugueController fugueController;
	private List<GameplayItem> gameplayItemsList;
	/// <summary>
	/// Target pattern, one inner list per step; an inner list with several numbers is a chord. Bell
	/// numbers are 1-based positions among the Cloche items in gameplayItems order.
	/// </summary>
	private List<List<int>> bellPattern;
	/// <summary>
	/// Steps the player has actually produced so far, in the same 1-based form as bellPattern;
	/// WrongPattern empties it.
	/// </summary>
	private List<List<int>> currentPattern;
	/// <summary>
	/// Bells hit during the current batch, waiting for Update to turn them into one step.
	/// </summary>
	private List<GameplayItem> bellQueue;
	/// <summary>
	/// Colour of each Cloche item, in gameplayItems order, so entry bellNum - 1 belongs to bell
	/// number bellNum.
	/// </summary>
	private List<Color> bellColorList;
	/// <summary>
	/// One entry per bell digit in the pattern, with its group position (0 for a bell on its own),
	/// handed to the bells list UI in StartLevel.
	/// </summary>
	private List<PatternBell> patternBellsSequence;
	/// <summary>
	/// Seconds after the last wave hit before the level end is tested; the victory steps are timed
	/// from this value too.
	/// </summary>
	private double endLevelTimerDelay = 0.9;
	private Timer endLevelTimer;
	/// <summary>
	/// Victory sequence stage: 0 is still playing, 1 is the victory animation, 2 is waiting for a
	/// tap to go on.
	/// </summary>
	private int endPhase = 0;
	//Level pattern repeat
	private double patternTimerDelaySecs = 0.6;
	private Timer patternTimer;
	/// <summary>
	/// Index of the next pattern group to show. It stops the showcase once it goes past
	/// bellPattern.Count.
	/// </summary>
	private int patternIndex;
	/// <summary>
	/// Set once the whole pattern has been shown; later replays call the bells list with false
	/// instead of true.
	/// </summary>
	private bool patternShownOnce = false;
	/// <summary>
	/// Index of the next bell-list entry to mark valid; it goes up by one per correct step.
	/// </summary>
	private int currentBellIndex = 0;
	//Pause
	private Timer pauseTimer;
	/// <summary>
	/// Overwritten by PauseItems each time a pause starts.
	/// </summary>
	private double pauseDuration = 1.0f;
	private Timer waveLaunchTimer;
	/// <summary>
	/// Set by LaunchWaves and cleared when Update actually fires the waves 0.3 s later.
	/// </summary>
	private bool waveLaunched = false;
	/// <summary>
	/// WaveCancel only works once this is true, one second after a launch.
	/// </summary>
	private bool waveCancelable = false;

	//Ondes
	private List<WaveController> ondes;

	/// <summary>
	/// Lists and timers are built here, before Start, so that nothing touching them in Start runs
	/// into a null.
	/// </summary>
	void Awake() {
		bellPattern = new List<List<int>> ();
		ondes = new List<WaveController> ();
		gameplayItemsList = new List<GameplayItem> ();
		bellQueue = new List<GameplayItem> ();
		currentPattern = new List<List<int>> ();
		patternTimer = new Timer ();
		endLevelTimer = new Timer ();
		pauseTimer = new Timer ();
		waveLaunchTimer = new Timer ();
		bellColorList = new List<Color> ();
		patternBellsSequence = new List<PatternBell> ();
	}

	// Use this for initialization
	void Start () {
		// Initialize the gameplay items and get the colors of the bells
		foreach(GameObject g in this.gameplayItems) {
			// Each item gets a back reference so it can report to this manager.
			GameplayItem gI = g.GetComponentInChildren<GameplayItem> ();
			gI.SetGameplayManager (this);
			gameplayItemsList.Add (gI);
			if (gI.type == GameplayItem.Type.Cloche) {
				// Bell colours must be collected here, before PopulateBellPattern, because the
				// parser looks them up by bell number.
				bellColorList.Add (gI.gameObject.transform.parent.GetComponent<BellInitializer> ().bellColor);
			}
		}
		// Initialize the pattern
		PopulateBellPattern ();
		// Add the main wave to the list
		this.ondes.Add (this.fugue.transform.FindChild ("Onde").GetComponent<WaveController>());

		// Add the cloned waves to the list
		foreach (GameplayItem g in this.gameplayItemsList.FindAll(x => x.type == GameplayItem.Type.Clone || x.type == GameplayItem.Type.Statue)) {
			// Clone and Statue items each carry their own wave, which sits beside them under the
			// same parent.
			this.ondes.Add (g.gameObject.transform.parent.GetComponentInChildren<WaveController> ());
		}

		// Init the waves by giving them a reference to this instance
		foreach (WaveController onde in this.ondes) {
			onde.SetGameplayManager (this);
		}

		// Get the instances of Fugue Main and its animator
		menuAnimator = GameObject.Find ("Canvas").GetComponent<Animator> ();
		fugueAnimator = fugue.transform.FindChild ("Modele").GetComponent<Animator> ();
		fugueController = fugue.GetComponentInChildren<FugueController> ();
		fugueController.SetGameplayManager (this);
	}

	// Update is called once per frame
	void Update () {
		// When the player launches the wave, wait for the animation to be complete before launching the wave
		if (waveLaunched && waveLaunchTimer.GetElapsedTimeSecs() > 0.30f) {
			// Clearing the flag first makes the launch happen only once; the else branch then
			// waits for the 1.0 s mark to allow cancelling.
			waveLaunched = false;
			DoLaunchWaves ();
		} else if (!waveLaunched && waveLaunchTimer.GetElapsedTimeSecs() > 1.0f) {
			waveCancelable = true;
			waveLaunchTimer.Stop ();
		}

		// During gameplay
		// Once the action delay is over, parse everything that happened
		if (actionFramesDelay >= actionFramesMaxDelay) {
			// Closing the batch: every hit gathered while the counter ran is handled here as one
			// step, so bells hit together form a chord.
			actionFramesDelay = -1;
			// For every bell, add them to the record
			for (int i = 0; i < bellQueue.Count; i++) {
				bellQueue[i].DoAction ();
			}
			// Two or more bells in one batch count as a chord, and that is only allowed under the
			// Chords rule. For example, hitting bells 1 and 3 together in a normal level fails the
			// step.
			if (bellQueue.Count > 1 && WorldManager.instance.specialRules != WorldManager.SpecialRules.Chords) {
				WrongPattern();
			} else if (bellQueue.Count >= 1) {
				List<int> newPattern = new List<int>();
				foreach (GameplayItem gpi in bellQueue) {
					if (gpi.type == GameplayItem.Type.Cloche) {
						// Turns the item into its 1-based bell number. If the Cloche items are A,
						// B, C in order, a hit on C gives 3.
						newPattern .Add (gameplayItemsList.FindAll (x => x.type == GameplayItem.Type.Cloche).FindIndex (x => x.gameObject == gpi.gameObject) + 1);
					}
				}
				currentPattern.Add (newPattern);
				CheckCurrentPattern ();
			}
			// Actually apply the bell sounds after the reflections
			foreach (WaveController onde in this.ondes) {
				// Wave actions are applied only after the step is recorded, so a WrongPattern
				// reset above runs before the reflections play.
				onde.DoAllActions ();
			}
			bellQueue.Clear ();
		} else if (actionFramesDelay != -1) {
			actionFramesDelay++;
		}

		// UI pattern showcase
		if (patternTimer.running && patternTimer.GetElapsedTimeSecs() > patternTimerDelaySecs && patternIndex <= bellPattern.Count) {
			if (patternIndex != bellPattern.Count) {
				// Display bell
				if (!patternShownOnce) {
					bellsListManager.RingBell (patternIndex, true, true);
				} else {
					bellsListManager.RingBell (patternIndex, false, true);
				}
				RingBell (bellPattern [patternIndex]);

				patternIndex++;
				patternTimer.Stop ();
				patternTimer.Start ();
			} else {
				PinchZoom.instance.UnlockZoom ();
				CameraPanner.instance.UnlockPaning ();
				patternShownOnce = true;
				MusicManager.instance.ReleaseVolume (1f);
				IngameMenuController.instance.ShowFirstLevel();
				// Taking patternIndex past bellPattern.Count makes the outer condition false, so
				// the hand-back runs only once.
				patternIndex++;
				BroadcastMessage ("GiveControl", true, SendMessageOptions.DontRequireReceiver);
				BroadcastMessage ("ToggleMovableIcon", true, SendMessageOptions.DontRequireReceiver);
				fugueAnimator.SetTrigger ("Start");
				InfobulleOnPatternShown ();
			}
		}

		if (pauseTimer.running && pauseTimer.GetElapsedTimeSecs () > pauseDuration) {
			pauseTimer.Stop ();
			PauseManager.instance.ResumeGame ();
		}

		// On event pour la victoire
		if (endPhase == 0 && endLevelTimer.running && endLevelTimer.GetElapsedTimeSecs () > endLevelTimerDelay && this.TestLevelEnd ()) {
			if (CheckPatternEqual ()) {
				fugueAnimator.SetTrigger ("Victory");
				endPhase = 1;
				WorldManager.instance.SaveCurrentLevel (false);
			} else {
				endLevelTimer.Stop ();
				this.WrongPattern ();
			}

		}

		// Une seconde après le début de l'animation de victoire
		if (endPhase == 1 && endLevelTimer.GetElapsedTimeSecs () > endLevelTimerDelay + 1.1) {
			if (!WorldManager.instance.IsConclusionNext ()) {
				MusicManager.instance.ReleaseVolume (0.2f);
			}
			MusicManager.instance.PlaySound ("level win");
			bellsListManager.ToggleBellsListVisibility (false);
			foreach (WaveController onde in this.ondes) {
				onde.SuppressWave (0.5f, 3.0f);
			}
			foreach (GameplayItem gameplayItem in gameplayItemsList) {
				gameplayItem.Reinit (false);
			}
			endPhase = 2;
		}

		// 4 secondes après le début de l'animation de victoire
		if (endPhase == 2 && endLevelTimer.GetElapsedTimeSecs () > endLevelTimerDelay + 4.0f) {
			IngameMenuController.instance.ShowNextButton();
			if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown (0)) {
				IngameMenuController.instance.HideNextButton();
				if (WorldManager.instance.specialRules == WorldManager.SpecialRules.Simon) {
					// In Simon levels that are not the last level, the same scene carries on: the
					// animator flags are cleared and every item is reset to its origin instead of
					// playing the Rise exit.
					if (WorldManager.instance.currentLevel == WorldManager.instance.levels.Length - 1) {
						fugueAnimator.SetTrigger ("Rise");
					} else {
						fugueAnimator.SetBool ("Start", false);
						fugueAnimator.SetBool ("Conduct", false);
						fugueAnimator.SetBool ("Victory", false);
						fugueAnimator.SetTrigger ("SimonNextLevel");
						BroadcastMessage ("FixPosition", false, SendMessageOptions.DontRequireReceiver);
						foreach (GameplayItem gameplayItem in gameplayItemsList) {
							gameplayItem.Reinit(true);
							gameplayItem.ReinitOrigins ();
							gameplayItem.Init ();
						}
					}
				} else {
					fugueAnimator.SetTrigger ("Rise");
				}
				WorldManager.instance.GoToNextLevel ();
				endLevelTimer.Stop ();
				endPhase = 0;
			}
		}
	}

	/// <summary>
	/// Moves on without solving the level. It runs the same Simon or Rise steps as the victory tap,
	/// but saves the level with true, where a real win saves it with false.
	/// </summary>
	public void SkipLevel() {
		PinchZoom.instance.LockZoom ();
		CameraPanner.instance.LockPaning ();
		InfobulleController controller = this.GetComponent<InfobulleController>();
		if (controller) {
			controller.Hide();
		}
		
		if (WorldManager.instance.specialRules == WorldManager.SpecialRules.Simon) {
			if (WorldManager.instance.currentLevel == WorldManager.instance.levels.Length - 1) {
				fugueAnimator.SetTrigger ("Rise");
			} else {
				fugueAnimator.SetBool ("Start", false);
				fugueAnimator.SetBool ("Conduct", false);
				fugueAnimator.SetBool ("Victory", false);
				fugueAnimator.SetTrigger ("SimonNextLevel");
				BroadcastMessage ("FixPosition", false, SendMessageOptions.DontRequireReceiver);
				foreach (GameplayItem gameplayItem in gameplayItemsList) {
					gameplayItem.Reinit(true);
					gameplayItem.ReinitOrigins ();
					gameplayItem.Init ();
				}
			}
		} else {
			BroadcastMessage ("ToggleMovableIcon", false, SendMessageOptions.DontRequireReceiver);
			fugueAnimator.SetTrigger ("Rise");
		}

		WorldManager.instance.SaveCurrentLevel (true);
		WorldManager.instance.GoToNextLevel ();
		endLevelTimer.Stop ();
		endPhase = 0;
	}

	/// <summary>
	/// True when every active wave has finished its run. A wave whose direction flag is false must
	/// not have passed any item. A wave whose flag is true must have passed every item that is not
	/// a Clone, the same count GetPassableItemsCount returns. Inactive waves are ignored.
	/// </summary>
	private bool TestLevelEnd() {
		bool result = true;
		foreach (WaveController wave in this.ondes) {
			if (wave.GetWaveActive ()) {
				if (!wave.GetWaveDirection ()) {
					if (wave.GetItemPassed () > 0) {
						result = false;
					}
				} else {
					if (wave.GetItemPassed () < this.gameplayItemsList.FindAll (x => x.type != GameplayItem.Type.Clone).Count) {
						result = false;
					}
				}
			}
		}
		return result;
	}

	/**
	 * Test the state between the original pattern and the current pattern
	 */
	private bool CheckPatternEqual() {
		// Full match check: the step counts must be equal, and each step must hold the same bells
		// once sorted. So {3,1} matches {1,3}, but {1} does not match {1,1}.
		if (currentPattern.Count != bellPattern.Count) {
			return false;
		}
		else {
			for (int i = 0; i < currentPattern.Count; i++) {
				if (!(currentPattern [i].OrderBy (x => x).ToList ().SequenceEqual (bellPattern [i].OrderBy (x => x).ToList ()))) {
					return false;
				}
			}
		}
		return true;
	}

	private void PopulateBellPattern() {
		// Populate the bell pattern: transforms the pattern string into a 
		// 2D list of ints
		// "(123)44" => { {1,2,3},{4},{4} }
		string localPattern = this.pattern;

		// buff collects the digits of the current step; outside a group it is flushed after every
		// digit.
		List<int> buff = new List<int>();
		// When wether the string is in a group of bells
		bool inGroup = false;
		int groupCount = 0;
		// Each pass reads the first character of localPattern and then drops it, so the loop reads
		// the whole string one character at a time. Bell numbers are therefore single digits.
		// Example: "(12)3": "(" opens a group with groupCount 1; "1" and "2" are added with
		// positions 1 and 2; ")" adds {1,2}; "3" adds {3} with position 0.
		for (int i = 0; i < this.pattern.Length; i++) {
			if (localPattern.Substring(0,1) == "(") {
				inGroup = true;
				groupCount = 1;
			} else if (localPattern.Substring(0,1) == ")") {
				inGroup = false;
				bellPattern.Add(new List<int> (buff));
				buff.Clear ();
				groupCount = 0;
			} else if (inGroup) {
				int bellNum = int.Parse (localPattern.Substring (0, 1));
				buff.Add (bellNum);
				// bellNum - 1 indexes bellColorList, so every digit must name an existing bell,
				// counting from 1.
				patternBellsSequence.Add(new PatternBell(bellColorList[bellNum - 1], groupCount));
				groupCount++;
			} else {
				int bellNum = int.Parse (localPattern.Substring (0, 1));
				buff.Add (bellNum);
				patternBellsSequence.Add(new PatternBell(bellColorList[bellNum - 1], 0));
				bellPattern.Add (new List<int> (buff));
				buff.Clear ();
			}

			//Next
			localPattern = localPattern.Substring (1);
		}
	}

	/// <summary>
	/// Checks the steps produced so far against the start of the target, so a wrong step fails at
	/// once rather than at the level end. It fails if there are more bells or more steps than the
	/// target, or if any step differs in size or in its sorted bells. On success it marks the next
	/// entry in the bells list valid.
	/// </summary>
	private void CheckCurrentPattern() {
		if (this.GetNestedListCount (this.currentPattern) > this.GetNestedListCount (this.bellPattern) || currentPattern.Count > bellPattern.Count) {
			WrongPattern ();
			return;
		}
		for (int i = 0; i < this.currentPattern.Count; i++) {
			if (currentPattern [i].Count != bellPattern [i].Count) {
				WrongPattern ();
				return;
			}
			for (int j = 0; j < this.currentPattern [i].Count; j++) {

				if (this.bellPattern [i].Count <= j) {
					WrongPattern ();
					return;
				}
				if (this.currentPattern [i].OrderBy (x => x).ToList ()[j] != this.bellPattern [i].OrderBy (x => x).ToList ()[j]) {
					WrongPattern ();
					return;
				}
			}
		}
		bellsListManager.ValidateBell(currentBellIndex, true);
		currentBellIndex++;
	}

	/// <summary>
	/// Total number of bell entries across all steps, so {{1,2},{3}} gives 3.
	/// </summary>
	private int GetNestedListCount(List<List<int>> list) {
		int total = 0;
		foreach (List<int> subList in list) {
			foreach (int item in subList) {
				total++;
			}
		}
		return total;
	}

	/// <summary>
	/// Puts the level back to its starting state after a wrong step or a cancel. It clears progress
	/// and the bells list marks, plays the error sound and animation, resets every item to its
	/// origin and cancels every wave.
	/// </summary>
	private void WrongPattern() {
		endLevelTimer.Stop ();
		fugueController.isConducting = false;
		bellsListManager.UnValidateAllBells ();
		currentBellIndex = 0;
		MusicManager.instance.PlaySound ("level error");
		currentPattern.Clear ();
		bellQueue.Clear ();
		IngameMenuController.instance.ShowFirstLevel ();
		fugueAnimator.SetTrigger ("Error");
		fugueAnimator.SetBool("Conduct", false);
		foreach (GameplayItem gameplayItem in gameplayItemsList) {
			gameplayItem.Reinit(true);
			gameplayItem.ReinitOrigins ();
			gameplayItem.Init ();
		}
		foreach (WaveController wave in this.ondes) {
			wave.ForceCancelWave ();
		}
	}

	/// <summary>
	/// Allowed only once waveCancelable is set, one second after launch. It resets the batch
	/// counter and the level and reports whether a cancel happened.
	/// </summary>
	public bool WaveCancel() {
		if (waveCancelable) {
			endLevelTimer.Stop ();
			actionFramesDelay = -1;
			WrongPattern ();
			return true;
		} else {
			return false;
		}
	}

	// Onde
	/**
	 * Add a bell that has been hit by a wave to the queue
	 * Not that it'd be the job of this function, but the waveController
	 * is passed as a way to know if it comes from a stauts clone wave or a 
	 * base original wave
	 */
	public void AddAction(GameObject go, WaveController waveController) {
		// Restarting the end timer on every hit pushes the level end test back to 0.9 s after the
		// latest hit.
		endLevelTimer.Start ();
		endPhase = 0;
		GameplayItem gI = go.GetComponentInChildren<GameplayItem>();
		// If the wave is not played by a Silence object
		if (!waveController.IsWaveSilenced() 
			|| (gI.type == GameplayItem.Type.Silencieux && !gI.IsFrozen()) 
				|| (gI.type == GameplayItem.Type.Reflecteur && !gI.IsFrozen())) {
			// A frozen bell hit for the first time is unfrozen and treated as a normal item for
			// the wave; it is not queued as a ringing bell until it is hit again.
			if (gI.type == GameplayItem.Type.Cloche && gI.IsFrozen() && !gI.HasBeenUnfrozen()) {
				gI.UnFreeze();
				waveController.AddAction(gI);
			} else {
				if (gI.type == GameplayItem.Type.Cloche && (!gI.IsFrozen() || gI.HasBeenUnfrozen())) {
					this.bellQueue.Add(gI);
				} else {
					waveController.AddAction(gI);
				}
			}
			// Sinon si l'action frame n'a pas encore été activée
			if (actionFramesDelay < 0) {
				actionFramesDelay = 0;
			}
		} else {
			// A silenced wave reaching anything other than an unfrozen Silencieux or Reflecteur
			// drops this wave from the item's origins instead of acting on it.
			gI.RemoveOrigin (waveController);
		}

	}

	/// <summary>
	/// Takes 1-based bell numbers, as stored in the pattern lists, and rings the matching Cloche
	/// items.
	/// </summary>
	public void RingBell(List<int> index) {
		List<GameplayItem> bells = this.gameplayItemsList.FindAll(x => x.type == GameplayItem.Type.Cloche);
		foreach (int idx in index) {
			bells [idx - 1].RingBell ();
		}
	}

	/// <summary>
	/// Starts the pattern showcase. It lowers the music, takes control away from the player and
	/// plays group 0 at once; Update plays the rest. bellPattern must not be empty.
	/// </summary>
	public void RingPattern() {
		if (SettingsManager.instance.GetMusicAttenuationMode ()) {
			MusicManager.instance.SilenceVolume (2.0f);
		} else {
			MusicManager.instance.SuppressVolumeDuringGameplay ();
		}
		if (!patternShownOnce) {
			bellsListManager.ToggleBellsListVisibility(true);
		} 
		BroadcastMessage ("GiveControl", false, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage ("ToggleMovableIcon", false, SendMessageOptions.DontRequireReceiver);
		patternTimer.Start ();
		if (!patternShownOnce) {
			bellsListManager.RingBell(0, true, true);
		} else {
			bellsListManager.RingBell(0, false, true);
		}
		RingBell (bellPattern [0]);
		patternIndex = 1;
	}

	public int GetEndPhase() {
		return this.endPhase;
	}

	public void StartLevel() {
		// The bells list has to get its sequence before any showcase rings entries in it.
		this.bellsListManager.SetBellsList (patternBellsSequence.ToArray());
		if (WorldManager.instance.GetInitialLevel() == WorldManager.instance.currentLevel || (WorldManager.instance.currentLevel == 1 && WorldManager.instance.worldType == WorldManager.WorldType.Tutorial)) {
			fugueController.StartWorld ();
		} else if (WorldManager.instance.specialRules == WorldManager.SpecialRules.Simon) {
			fugueController.StartLevelSimon ();
		} else {
			fugueController.StartLevel ();
		}
	}

	/// <summary>
	/// Starts a pause that Update ends with ResumeGame once time seconds have passed.
	/// </summary>
	public void PauseItems(double time = 1.0f) {
		pauseTimer.Start ();
		PauseManager.instance.PauseGame ();
		pauseDuration = time;
	}

	/// <summary>
	/// Only starts the launch: the waves are fired by DoLaunchWaves from Update 0.3 s later, and
	/// cancelling is blocked until the 1.0 s mark.
	/// </summary>
	public void LaunchWaves() {
		PinchZoom.instance.LockZoom ();
		CameraPanner.instance.LockPaning ();
		IngameMenuController.instance.HideFirstLevel ();
		BroadcastMessage ("ToggleMovableIcon", false, SendMessageOptions.DontRequireReceiver);
		this.waveLaunched = true;
		this.waveCancelable = false;
		waveLaunchTimer.Start ();
		InfobulleOnWaveLaunched ();
	}

	private void DoLaunchWaves() {
		foreach (WaveController onde in this.ondes) {
			// Only waves flagged launchWithFugue start here; each item is then asked to launch its
			// clone.
			if (onde.launchWithFugue) {
				onde.LaunchWave ();
			}
		}
		foreach (GameplayItem gameplayItem in gameplayItemsList) {
			gameplayItem.LaunchClone();
		}
	}

	/// <summary>
	/// Counts the waves that report themselves silenced, across the main wave and every clone or
	/// statue wave.
	/// </summary>
	public int GetSilencedWavesCount() {
		int silencedWavesCount = 0;
		foreach (WaveController wave in this.ondes) {
			if (wave.IsWaveSilenced ()) {
				silencedWavesCount++;
			} 
		}
		return silencedWavesCount;
	}

	public void WaveBack() {
		PinchZoom.instance.UnlockZoom ();
		CameraPanner.instance.UnlockPaning ();
		BroadcastMessage ("FixPosition", false, SendMessageOptions.DontRequireReceiver);
		// Movable icons come back and the music returns to full only if the fugue is not
		// conducting at that moment.
		if (!this.fugueController.isConducting) {
			BroadcastMessage ("ToggleMovableIcon", true, SendMessageOptions.DontRequireReceiver);
			MusicManager.instance.ReleaseVolume (1f);
		}
	}

	/// <summary>
	/// Items without a MovableItem child are skipped.
	/// </summary>
	public void ToggleMovableItemsColliders(bool b) {
		foreach(GameObject g in this.gameplayItems) {
			MovableItem mI = g.GetComponentInChildren<MovableItem> ();
			if (mI != null) {
				mI.ToggleMoveCollider (b);
			}
		}
	}

	public int GetPassableItemsCount() {
		return this.gameplayItemsList.FindAll (x => x.type != GameplayItem.Type.Clone).Count;
	}

	/// <summary>
	/// Each Infobulle method passes the event on only if an InfobulleController sits on this
	/// object, so levels without tutorial bubbles ignore it.
	/// </summary>
	public void InfobulleOnPatternShown() {
		if (this.gameObject.GetComponent<InfobulleController>()) {
			this.gameObject.GetComponent<InfobulleController>().OnPatternShown();
		}
	}

	public void InfobulleOnWaveLaunched() {
		if (this.gameObject.GetComponent<InfobulleController>()) {
			this.gameObject.GetComponent<InfobulleController>().OnWaveLaunched();
		}
	}

	public void InfobulleOnFugueMoved() {
		if (this.gameObject.GetComponent<InfobulleController>()) {
			this.gameObject.GetComponent<InfobulleController>().OnFugueMoved();
		}
	}

	public void InfobulleOnObjectMoved() {
		if (this.gameObject.GetComponent<InfobulleController>()) {
			this.gameObject.GetComponent<InfobulleController>().OnObjectMoved();
		}
	}
}
