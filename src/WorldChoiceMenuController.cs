using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the world and level selection screen; the static instance always points at the most
/// recently awakened copy, so only one should exist in a scene.
/// </summary>
public class WorldChoiceMenuController : MonoBehaviour
{

    #region Public variables

    [Header("References")]
    //references
    public Animator menuAnimator;
    public Animator lockAnimator;
    public TitleCameraController cameraController;
    public RectTransform highlightTransform;
    public OverlayController transition;

    [Header("Texts")]
    public Text startButtonText;
    public Text worldNameText;
    public Text worldIndexText;

    [Header("Worlds")]
    //world image displacement
    public SpriteRenderer worldImage1;
    public SpriteRenderer worldImage2;
    public Sprite[] worldsImages;
    public string[] sceneNames;

    [Header("Levels")]
    //the level buttons
    public RectTransform[] levelButtons;
    //start world button
    public GameObject startButton;
    //level buttons canvas group
    public GameObject levelButtonsGroup;
    //return menu button
    public GameObject returnButton;

    //left and right arrows buttons
    public Button leftArrowButton;
    public Button rightArrowButton;

    [Header("Level sprites")]
    //level state indicators
    public Sprite levelSpriteEmpty;
    public Sprite levelSpriteNext;
    public Sprite levelSpriteDone;
    public Sprite levelSpriteSkipped;

    #endregion

    #region Private variables

    //is the game waiting for swipe input ?
    private bool isInSelectionMode = false;

    //indexes of the currently selected world and level
    private int selectedWorld;
    private int selectedLevel;

    //are we currently selecting a level
    private bool isSelectingLevel = false;

    //activation of the level buttons / update of the level buttons on the next frame
    private bool activateLevelButtonsNextFrame = false;
    private bool updateLevelButtonsNextFrame = false;

    //variables related to world image translation animation
    private float worldImageTime = -1;
    private Vector3 worldImageTargetPosition;
    private Vector3 worldImageStartPosition;
    private Color worldImageTargetColor;
    private Color worldImageStartColor;

    //save arrays
    private int[,] mainWorldsSave;
    private bool[] mainWorldsUnlock;
    private bool[] computedMainWorldsUnlock;

    #endregion

    #region Public properties

    public static WorldChoiceMenuController instance { get; private set; }

    #endregion

    #region Unity callbacks

    void Awake()
    {
        //singleton assignment
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The camera controller gets a back reference before any state is read, so its callbacks
        // can reach this menu.
        cameraController.SetWorldChoiceMenuController(this);

        // The last viewed world survives between sessions; with no saved key the intro world 0 is
        // shown.
        if (PlayerPrefs.HasKey("selectedWorld"))
        {
            selectedWorld = PlayerPrefs.GetInt("selectedWorld");
        }
        else
        {
            selectedWorld = 0;
        }

        worldImage1.sprite = worldsImages[selectedWorld];
        worldImage2.sprite = worldsImages[selectedWorld];
        worldImageTargetPosition = worldImage1.transform.localPosition;
        worldImageTargetColor = Color.white;
        // Color takes components from 0 to 1, so 255 clamps to full white; only the zero alpha
        // matters here, and the incoming image fades in from transparent.
        worldImageStartColor = new Color(255, 255, 255, 0);

        // Initialize reads the save arrays, so worldsImages must already be assigned and
        // selectedWorld must be a valid index into it.
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        //activate buttons after the end of the animation
        if (activateLevelButtonsNextFrame)
        {
            activateLevelButtonsNextFrame = false;
            ActivateLevelButtons();
        }

        //update buttons state / titles next frame after next world selection
        if (updateLevelButtonsNextFrame)
        {
            // Deferred by one frame after a world change so the animator trigger set in the same
            // frame has taken effect first.
            FillLevelButtons();
            UpdateTitles();
            updateLevelButtonsNextFrame = false;
        }

        //world images movement animation
        MoveWorldImage();
    }

    #endregion

    #region Public methods

    public void Initialize()
    {
        // Runs before GetSavedData, so start button and highlight use selectedLevel's default 0;
        // FillLevelButtons then moves them to the real next level.
        UpdateStartButton(selectedLevel);
        highlightTransform.position = levelButtons[selectedLevel].position;
        UpdateArrowButtons();
        UpdateTitles();

        GetSavedData();
        // UnlockWorlds must run after GetSavedData, because it reads mainWorldsSave.
        UnlockWorlds();
        FillLevelButtons();
    }

    //get all the saved data necessary in the save arrays
    private void GetSavedData()
    {
        mainWorldsSave = PersistenceManager.instance.GetMainWorldsSave();
        mainWorldsUnlock = PersistenceManager.instance.GetMainWorldsUnlock();
    }

    //animation to translate the world image
    private void MoveWorldImage()
    {
        // A time of -1 means no slide is running; SelectNextWorld and SelectPreviousWorld start
        // one by setting it to 0.
        if (worldImageTime != -1)
        {
            // Speed factor 3 makes the slide last about a third of a second, for example 0.33 s at
            // 60 fps.
            worldImageTime += Time.deltaTime * 3;
            worldImage2.transform.localPosition = Vector3.Lerp(worldImageStartPosition, worldImageTargetPosition, Mathf.SmoothStep(0, 1, worldImageTime));
            worldImage2.color = Color.Lerp(worldImageStartColor, worldImageTargetColor, Mathf.SmoothStep(0, 1, worldImageTime));

            // The final frame is drawn with time slightly above 1, and SmoothStep clamps it to the
            // target position.
            if (worldImageTime > 1)
            {
                worldImageTime = -1;
            }
        }
    }

    //on level button click
    public void LevelButtonClick(int index, bool playSound)
    {
        if (playSound)
        {
            TitleMusicController.instance.PlayButtonClickSound();
        }

        //set selected level
        selectedLevel = index;

        //highlight translation
        highlightTransform.position = levelButtons[index].position;
        //shine animation
        menuAnimator.Play("shine", 1, 0);
        //update start button 
        UpdateStartButton(index);
    }

    //update start button text
    public void UpdateStartButton(int index = -1)
    {

        if (index == -1)
        {
            index = selectedLevel;
        }
        // World 0 is the introduction and has no levels, so the start button shows its own text
        // whatever index is passed.
        if (selectedWorld == 0)
        {
            //introduction
            startButtonText.text = Translator.instance.GetTranslation_WorldChoiceMenu_StartButtonIntroduction();
        }
        else
        {
            if (index == 0)
            {
                //1st level
                startButtonText.text = Translator.instance.GetTranslation_WorldChoiceMenu_StartButtonText1();
            }
            else
            {
                //normal level
                startButtonText.text = Translator.instance.GetTranslation_WorldChoiceMenu_StartButtonText2() + " " + (index + 1);
            }
        }
    }

    //start selected world
    public void StartWorld()
    {
        menuAnimator.SetTrigger("Exit");
        // Level 0 stores 0 and level n stores n + 1, so levels 1 and 2 are saved as 2 and 3, and 1
        // is never written.
        if (selectedLevel > 0)
        {
            PlayerPrefs.SetInt("StartLevel", selectedLevel + 1);
        }
        else
        {
            PlayerPrefs.SetInt("StartLevel", 0);
        }

        PlayerPrefs.SetInt("CurrentWorld", selectedWorld);

        transition.Close(sceneNames[selectedWorld]);
    }

    //right arrow button
    public void SelectNextWorld()
    {
        // Bounds follow worldsImages, so sceneNames must have at least as many entries or
        // StartWorld goes out of range.
        if (selectedWorld < worldsImages.Length - 1)
        {
            worldImage1.sprite = worldsImages[selectedWorld];

            selectedWorld++;
            worldImage2.sprite = worldsImages[selectedWorld];
            worldImage2.color = new Color(255, 255, 255, 0);

            UpdateArrowButtons();

            worldImageTime = 0;
            // The new image slides in from 2 units to the right; the previous world uses -2.
            worldImageStartPosition = worldImageTargetPosition + new Vector3(2, 0, 0);

            PlayerPrefs.SetInt("selectedWorld", selectedWorld);


            OnWorldSelectionChange();

            //transition animation
            menuAnimator.SetTrigger("Next world");

            //mise a jour des buttons
            updateLevelButtonsNextFrame = true;
        }
    }

    //left arrow button
    public void SelectPreviousWorld()
    {
        if (selectedWorld > 0)
        {
            //world image displacement anim
            worldImage1.sprite = worldsImages[selectedWorld];

            selectedWorld--;
            worldImage2.sprite = worldsImages[selectedWorld];
            worldImage2.color = new Color(255, 255, 255, 0);

            UpdateArrowButtons();

            worldImageTime = 0;
            worldImageStartPosition = worldImageTargetPosition + new Vector3(-2, 0, 0);

            PlayerPrefs.SetInt("selectedWorld", selectedWorld);

            OnWorldSelectionChange();

            //transition anim
            menuAnimator.SetTrigger("Prev world");

            //mise a jour des buttons
            updateLevelButtonsNextFrame = true;
        }
    }

    //update lock state on world change
    public void OnWorldSelectionChange()
    {
        //for the intro, hide the lock
        if (selectedWorld == 0)
        {
            lockAnimator.SetBool("Show", false);
        }
        else
        {
            // The save and unlock arrays have no intro entry, so world n reads index n - 1.
            if (!computedMainWorldsUnlock[selectedWorld - 1])
            {
                lockAnimator.SetBool("Show", true);
            }
            else
            {
                lockAnimator.SetBool("Show", false);
            }
        }
    }

    //on swipe detection
    public void SwipeTrigger(bool direction)
    {
        // A swipe is ignored outside selection mode and while the menu's CanvasGroup is
        // non-interactable, for example during the unlock animation.
        if (isInSelectionMode && menuAnimator.GetComponent<CanvasGroup>().interactable)
        {
            if (direction)
            {
                //swipe left >> previous world
                SelectPreviousWorld();
            }
            else
            {
                //swipe right >> next world
                SelectNextWorld();
            }
        }
    }


    //update selected world titles
    public void UpdateTitles()
    {
        worldNameText.text = Translator.instance.GetTranslation_WorldNames(selectedWorld);
        if (selectedWorld == 0)
        {
            worldIndexText.text = "Introduction";
        }
        else
        {
            worldIndexText.text = Translator.instance.GetTranslation_WorldChoiceMenu_WorldIndexText() + " " + selectedWorld;
        }
    }

    #endregion

    #region Private methods

    //update state of left right buttons
    private void UpdateArrowButtons()
    {
        //disable right if this is the last world
        rightArrowButton.interactable = selectedWorld != worldsImages.Length - 1;
        //disable left if this is the first world
        leftArrowButton.interactable = selectedWorld != 0;
    }

    //activate level buttons based on the level advancement
    private void FillLevelButtons()
    {
        //update start button for intro
        if (selectedWorld == 0)
        {
            startButton.gameObject.SetActive(true);
            levelButtonsGroup.SetActive(false);
            UpdateStartButton(0);
            return;
        }

        //show/hide start button
        if (!mainWorldsUnlock[selectedWorld - 1])
        {
            //lock without showing the buttons
            startButton.gameObject.SetActive(false);
            levelButtonsGroup.SetActive(false);
        }
        else
        {
            startButton.gameObject.SetActive(true);
            levelButtonsGroup.gameObject.SetActive(true);
        }

        //check state of each level (finished or not)
        int i = 0;
        bool foundEmptyLevel = false;
        // Assumes levelButtons has no more entries than the second dimension of mainWorldsSave.
        foreach (RectTransform button in levelButtons)
        {
            // Save values: 0 not played, 1 skipped, anything else done. Only the first unplayed
            // level is playable and selected; later unplayed levels are locked.
            if (mainWorldsSave[selectedWorld - 1, i] == 0 && !foundEmptyLevel)
            {
                //coin green ON
                button.GetComponent<Image>().sprite = levelSpriteNext;
                button.GetComponent<Button>().interactable = true;
                foundEmptyLevel = true;
                LevelButtonClick(i, false);
            }
            else if (mainWorldsSave[selectedWorld - 1, i] == 0)
            {
                //coin empty
                button.GetComponent<Image>().sprite = levelSpriteEmpty;
                button.GetComponent<Button>().interactable = false;
            }
            else if (mainWorldsSave[selectedWorld - 1, i] == 1)
            {
                //skipped level
                button.GetComponent<Image>().sprite = levelSpriteSkipped;
                button.GetComponent<Button>().interactable = true;
            }
            else
            {
                //already finished ON
                button.GetComponent<Image>().sprite = levelSpriteDone;
                button.GetComponent<Button>().interactable = true;
            }

            i++;
        }


        //select first level button if no new level
        if (!foundEmptyLevel)
        {
            LevelButtonClick(0, false);
        }
    }


    //called by level selector after world selected
    public void GotoMenuPosition()
    {
        //update sprites 
        worldImage1.sprite = worldImage2.sprite;
        worldImage2.color = new Color(255, 255, 255, 0);

        //close lock
        lockAnimator.SetBool("Show", false);
    }

    //if true, the game will will listen for swipes
    public void IsInSelectionMode(bool b)
    {
        isInSelectionMode = b;
    }

    //compute if world i is unlocked
    public void UnlockWorlds()
    {
        // Fixed size 8: a save with more than 8 worlds makes the loop below go out of range.
        computedMainWorldsUnlock = new bool[8];
        computedMainWorldsUnlock[0] = true;

        // World i unlocks only when world i - 1 has no level left at 0; a skipped level counts
        // toward the unlock.
        for (int i = 1; i < mainWorldsSave.GetLength(0); i++)
        {
            bool unlock = true;
            for (int j = 0; j < mainWorldsSave.GetLength(1); j++)
            {
                if (mainWorldsSave[i - 1, j] == 0)
                {
                    unlock = false;
                }
            }

            if (unlock)
            {
                computedMainWorldsUnlock[i] = true;
            }
        }
    }

    private int GetNextUnlockedWorld()
    {
        // Keeps the last match, so if several worlds were earned at once, only the highest one is
        // revealed now.
        int index = -1;
        for (int i = 0; i < mainWorldsUnlock.Length; i++)
        {
            if (!mainWorldsUnlock[i] && computedMainWorldsUnlock[i])
            {
                index = i;
            }
        }

        // An index beyond the available scenes (shown one further on) counts as nothing to reveal.
        if (index + 1 >= sceneNames.Length)
        {
            index = -1;
        }
        return index;
    }

    //called at the beginning of the menu entry
    public void OnMenuEnter(bool muteNow)
    {
        GetSavedData();

        //get next unlocked world (<0 if all worlds are already unlocked)
        int nextWorld = GetNextUnlockedWorld();

        if (nextWorld >= 0)
        {
            // Save index i maps to displayed world i + 1, because display index 0 is the intro.
            nextWorld++; //the function returns the non displayed introduction

            //mute music volume
            if (muteNow)
            {
                TitleMusicController.instance.MuteVolumeNow();
            }
            else
            {
                TitleMusicController.instance.MuteVolume();
            }


            selectedWorld = nextWorld;
            FillLevelButtons();

            //disable buttons for the few frames of the animation
            menuAnimator.GetComponent<CanvasGroup>().interactable = false;

            worldImage1.sprite = worldsImages[nextWorld];
            worldImage2.sprite = worldsImages[nextWorld];

            UpdateTitles();
            UpdateArrowButtons();

            //default lock state
            lockAnimator.Play("wait");

            //hide level buttons stuffs
            startButton.gameObject.SetActive(false);
            levelButtonsGroup.gameObject.SetActive(false);
            returnButton.SetActive(false);
            leftArrowButton.gameObject.SetActive(false);
            rightArrowButton.gameObject.SetActive(false);

            //save world unlocking
            mainWorldsUnlock[nextWorld - 1] = true;
            PersistenceManager.instance.SaveWorldsUnlock(mainWorldsUnlock);
        }
    }


    public void ShowLevelButtons()
    {
        // Elements are faded to zero before they are reactivated the next frame, so they can
        // appear without flashing at full opacity.
        startButton.GetComponent<CanvasGroup>().alpha = 0;
        levelButtonsGroup.GetComponent<CanvasGroup>().alpha = 0;
        returnButton.GetComponent<CanvasGroup>().alpha = 0;
        leftArrowButton.gameObject.GetComponent<CanvasGroup>().alpha = 0;
        rightArrowButton.gameObject.GetComponent<CanvasGroup>().alpha = 0;

        activateLevelButtonsNextFrame = true;
    }


    public void ActivateLevelButtons()
    {
        startButton.gameObject.SetActive(true);
        levelButtonsGroup.gameObject.SetActive(true);
        returnButton.SetActive(true);
        leftArrowButton.gameObject.SetActive(true);
        rightArrowButton.gameObject.SetActive(true);
    }

    public void OnLevelButtonDown(int levelIndex)
    {
        isSelectingLevel = true;
        LevelButtonClick(levelIndex, true);
        // The swipe detector is locked while a level button is held, so dragging across the
        // buttons picks levels instead of changing world.
        SwipeEventsTrigger.instance.LockTrigger(true);
    }

    public void OnLevelButtonUp()
    {
        isSelectingLevel = false;
        SwipeEventsTrigger.instance.LockTrigger(false);
    }

    public void OnLevelButtonEnter(int levelIndex)
    {
        // Hovering selects a level only during a press that started on a level button.
        if (isSelectingLevel)
        {
            LevelButtonClick(levelIndex, true);
        }
    }

    #endregion
}
