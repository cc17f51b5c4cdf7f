/*
 * Drives the bonus world menu: a list of world buttons, a title panel, a level row handled by
 * BonusLevelButtonsController and a start button. Start loads unlock, new and finished flags for
 * each world from PersistenceManager. Selecting a world shows its title, fills and animates the
 * level row, and stores the choice under selectedBonusWorld, so entering the menu again restores
 * it. StartWorld saves the world and level to PlayerPrefs and closes the overlay toward the scene
 * at that world's index in sceneNames. Update keeps fugue below the last list element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BonusMenuController : MonoBehaviour
{
    #region Members
    public List<BonusLevelButton> menuElements;
    public Image fugue, lastElement;
    public Text bonusIndex, bonusName, startButtonText;
    public GameObject titlePanel, startButton;
    public Animator validationCanvasAnimator;
    public Transform scrollableTransform;

    /// <summary>
    /// -1 until a world is selected; UpdateLanguage skips relabeling while it is negative.
    /// </summary>
    private int selectedWorld = -1;
    /// <summary>
    /// StartWorld indexes this array with the position in menuElements, so both lists must share
    /// the same order.
    /// </summary>
    private string[] sceneNames = { "rives_bonus_1", "rives_bonus_2",
                                    "temple_bonus_1", "temple_bonus_2",
                                    "36e dessous_bonus_1", "36e dessous_bonus_2",
                                    "choco_bonus_1", "choco_bonus_2",
                                    "abysses_bonus_1", "abysses_bonus_2",
                                    "hiver_bonus_1", "hiver_bonus_2",
                                    "etoiles_bonus_1", "etoiles_bonus_2",
                                    "crepuscule_bonus_1", "crepuscule_bonus_2"};

    /// <summary>
    /// Limits the reset to the blank title state in OnMenuEnter to the first entry.
    /// </summary>
    private bool launchedOnce;

    private Vector3 currentFuguePosition;
    #endregion

    #region Singleton
    public static BonusMenuController instance { get; private set; }
    #endregion

    #region Awake & Start
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadSavedData();
        ToggleAllFinishedPS(false);
    }
    #endregion

    #region Update
    void Update()
    {
        currentFuguePosition = lastElement.transform.position;
        // Example: the last element at y 3 gives -1.1, which is clamped to -2.1; at y -1 it gives
        // -5.1, which is kept. So fugue never rises above -2.1.
        currentFuguePosition.y -= 4.1f;
        if (currentFuguePosition.y > -2.1f)
        {
            currentFuguePosition.y = -2.1f;
        }
        fugue.transform.position = currentFuguePosition;
    }
    #endregion

    #region Deselect all items
    public void DeselectAllItems()
    {
        foreach (BonusLevelButton blb in menuElements)
        {
            blb.ToggleSelection(false);
        }
    }
    #endregion

    #region Events
    public void OnElementSelected(BonusLevelButton blb)
    {
        // Position in menuElements is the world index used for persistence, labels and sceneNames.
        selectedWorld = menuElements.IndexOf(blb);

        titlePanel.SetActive(true);
        startButton.SetActive(true);

        // The displayed number is 1-based: index 0 shows 1.
        bonusIndex.text = Translator.instance.GetTranslation_BonusMenu_WorldIndexText() + " " + (selectedWorld + 1);
        bonusName.text = blb.title.text;

        BonusLevelButtonsController.instance.FillLevelButtons(selectedWorld);
        BonusLevelButtonsController.instance.Animate();

        // Stored so OnMenuEnter can restore this world; OnMenuExit deletes it.
        PlayerPrefs.SetInt("selectedBonusWorld", selectedWorld);
    }

    public void ScrollToElement(int index)
    {
        // A negative index, such as the initial -1 when no world is chosen, skips scrolling.
        if (index < 0)
            return;

        BonusLevelButton target = menuElements.ElementAt(index);
        Vector3 currentScrollPosition = scrollableTransform.localPosition;

        // The list moves in steps of 10 local units until the target crosses world y 1.7, so it
        // stops within one step of that line.
        if (target.transform.position.y < 1.7f)
        {
            while (target.transform.position.y < 1.7f)
            {
                currentScrollPosition.y += 10f;
                scrollableTransform.localPosition = currentScrollPosition;
            }
        }
        else
        {
            while (target.transform.position.y > 1.7f)
            {
                currentScrollPosition.y -= 10f;
                scrollableTransform.localPosition = currentScrollPosition;
            }
        }
    }
    #endregion

    #region Enter & Exit
    public void OnMenuEnter()
    {
        if (!launchedOnce)
        {
            bonusIndex.text = string.Empty;
            bonusName.text = Translator.instance.GetTranslation_BonusMenu_Title();
            startButton.SetActive(false);
            BonusLevelButtonsController.instance.HideLevelButtons();

            launchedOnce = true;
        }

        ToggleAllFinishedPS(true);

        // A stored world is selected again: the menu is filled, the element's own OnClick runs and
        // the list scrolls to it.
        if (PlayerPrefs.HasKey("selectedBonusWorld"))
        {
            OnElementSelected(menuElements.ElementAt(PlayerPrefs.GetInt("selectedBonusWorld")));
            menuElements.ElementAt(PlayerPrefs.GetInt("selectedBonusWorld")).OnClick();
            ScrollToElement(PlayerPrefs.GetInt("selectedBonusWorld"));
        }
        else
        {
            ScrollToElement(selectedWorld);
        }
    }

    public void OnMenuExit()
    {
        ToggleAllFinishedPS(false);
        // With the key removed, the next entry selects nothing unless a new selection is stored
        // first.
        PlayerPrefs.DeleteKey("selectedBonusWorld");
    }

    private void ToggleAllFinishedPS(bool b)
    {
        foreach (BonusLevelButton blb in menuElements)
        {
            blb.ToggleFinishedPS(b);
        }
    }
    #endregion

    #region Data persistence & language
    private void LoadSavedData()
    {
        // Load unlock states
        int indexUnlock = 0;
        // Example: elements 0 and 1 read unlock index 0, elements 2 and 3 read unlock index 1, and
        // the new and finished flags use each element's own index. Worlds therefore unlock in
        // pairs.
        int indexOverall = 0;
        foreach (BonusLevelButton blb in menuElements)
        {
            blb.isLocked = !PersistenceManager.instance.IsBonusUnlocked(indexUnlock);
            blb.isNew = PersistenceManager.instance.IsBonusNew(indexOverall);
            blb.isFinished = PersistenceManager.instance.IsBonusFinished(indexOverall);

            blb.Initialize();

            indexOverall++;
            if (indexOverall % 2 == 0)
            {
                indexUnlock++;
            }
        }
    }

    public void UpdateStartButton(int index)
    {
        startButtonText.text = Translator.instance.GetTranslation_WorldChoiceMenu_StartButtonText2() + " " + (index + 1);
    }

    public void StartWorld()
    {
        PersistenceManager.instance.CheckBonusWorld(selectedWorld);

        validationCanvasAnimator.SetTrigger("Hide");

        int level = BonusLevelButtonsController.instance.GetSelectedLevel();

        // A level above 0 is stored as is; 0 or a negative value is stored as 0.
        if (level > 0)
        {
            PlayerPrefs.SetInt("StartLevel", level);
        }
        else
        {
            PlayerPrefs.SetInt("StartLevel", 0);
        }

        PlayerPrefs.SetInt("CurrentWorld", selectedWorld);
        // The scene index is the world index; for example, world 2 loads temple_bonus_1.
        OverlayController.instance.Close(sceneNames[selectedWorld]);
    }

    /// <summary>
    /// Refreshes the start button, index and name texts for the current selection after a language
    /// change.
    /// </summary>
    public void UpdateLanguage()
    {
        if (selectedWorld >= 0)
        {
            UpdateStartButton(BonusLevelButtonsController.instance.GetSelectedLevel());
            bonusIndex.text = Translator.instance.GetTranslation_BonusMenu_WorldIndexText() + " " + (selectedWorld + 1);
            bonusName.text = menuElements.ElementAt(selectedWorld).GetComponent<BonusLevelButton>().title.text;
        }
    }
    #endregion
}
