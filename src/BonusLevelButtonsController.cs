/*
 * Manages the row of bonus level buttons for one bonus world: it paints each button from saved
 * state, moves a highlight onto the selected level and plays an entry animation. FillLevelButtons
 * reads each level's state from PersistenceManager and selects the first level in state 0 by
 * default. LevelButtonClick then asks BonusMenuController to relabel its start button. Pressing a
 * button and dragging over others keeps changing the selection until release, with swipes locked
 * meanwhile. Animate hides the group, and Update slides it up into place while fading in, turning
 * input back on only at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusLevelButtonsController : MonoBehaviour
{
    #region Members
    [Header("General")]
    public Transform[] levelButtons;
    public Transform highlightTransform;

    [Header("Level sprites")]
    public Sprite levelSpriteEmpty;
    public Sprite levelSpriteNext;
    public Sprite levelSpriteDone;
    public Sprite levelSpriteSkipped;

    private Vector3 initialPosition;
    private Vector3 offsetPosition;
    private float positionOffset = -100f;
    /// <summary>
    /// Starts at 1 so Update stays idle until Animate resets it; at speed 5 one run lasts about 0.2
    /// seconds.
    /// </summary>
    private float animationTimer = 1f;
    private float animationSpeed = 5f;

    private CanvasGroup canvasGroup;

    private bool isSelectingLevel;
    private int selectedLevel;
    #endregion

    #region Singleton
    public static BonusLevelButtonsController instance { get; private set; }
    #endregion

    #region Mono methods
    private void Awake()
    {
        instance = this;
        // Taken in Awake, before any animation moves the transform, as the rest position.
        initialPosition = transform.localPosition;
    }

    private void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        if (animationTimer < 1f)
        {
            animationTimer += Time.deltaTime * animationSpeed;
            transform.localPosition = Vector3.Lerp(offsetPosition, initialPosition, Mathf.SmoothStep(0, 1, animationTimer));
            canvasGroup.alpha = Mathf.Lerp(0, 1, Mathf.SmoothStep(0, 1, animationTimer));
            // Scale eases from 1.3 down to 1 on the same smoothed timer, so the row shrinks into
            // place as it fades in.
            transform.localScale = Vector3.one * Mathf.Lerp(1.3f, 1f, Mathf.SmoothStep(0, 1, animationTimer));

            if (animationTimer >= 1f)
            {
                // Input comes back only here, so clicks are blocked for the whole animation.
                canvasGroup.blocksRaycasts = true;
                canvasGroup.interactable = true;
            }
        }
    }
    #endregion

    #region Public methods
    public void Animate()
    {
        // Turning the highlight object off and on again sends its components through disable and
        // enable.
        highlightTransform.gameObject.SetActive(false);
        highlightTransform.gameObject.SetActive(true);

        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;

        animationTimer = 0f;
        // positionOffset is -100, so the animation starts 100 local units below the rest position.
        offsetPosition = initialPosition + Vector3.up * positionOffset;
    }

    public void FillLevelButtons(int selectedBonus)
    {
        int index = 0;
        bool isFirstNextLevelFound = false;

        // Check if next button is available
        foreach (RectTransform rt in levelButtons)
        {
            // State 0 is unplayed. Only the first such level becomes the next playable one and is
            // selected silently. With states 2, 1, 0, 0 the third button gets the next sprite and
            // the fourth stays empty and disabled.
            if (PersistenceManager.instance.GetBonusLevelState(selectedBonus, index) == 0 && !isFirstNextLevelFound)
            {
                rt.GetComponent<Image>().sprite = levelSpriteNext;
                rt.GetComponent<Button>().interactable = true;
                isFirstNextLevelFound = true;

                LevelButtonClick(index, false);
            }
            else if (PersistenceManager.instance.GetBonusLevelState(selectedBonus, index) == 0)
            {
                rt.GetComponent<Image>().sprite = levelSpriteEmpty;
                rt.GetComponent<Button>().interactable = false;
            }
            else if (PersistenceManager.instance.GetBonusLevelState(selectedBonus, index) == 1)
            {
                rt.GetComponent<Image>().sprite = levelSpriteSkipped;
                rt.GetComponent<Button>().interactable = true;
            }
            else
            {
                rt.GetComponent<Image>().sprite = levelSpriteDone;
                rt.GetComponent<Button>().interactable = true;
            }

            index++;
        }

        // Update default selected level if all levels are done
        if (!isFirstNextLevelFound)
        {
            LevelButtonClick(0, false);
        }
    }

    /// <summary>
    /// index must lie within levelButtons. The highlight moves to that button's world position, and
    /// the start button shows index + 1.
    /// </summary>
    public void LevelButtonClick(int index, bool playSound)
    {
        if (playSound)
        {
            TitleMusicController.instance.PlayButtonClickSound();
        }

        selectedLevel = index;
        highlightTransform.position = levelButtons[index].position;
        BonusMenuController.instance.UpdateStartButton(index);
    }

    public void OnLevelButtonDown(int levelIndex)
    {
        isSelectingLevel = true;
        LevelButtonClick(levelIndex, true);
        // Swipe lock holds for the length of the press and is released in OnLevelButtonUp.
        SwipeEventsTrigger.instance.LockTrigger(true);
    }

    public void OnLevelButtonUp()
    {
        isSelectingLevel = false;
        SwipeEventsTrigger.instance.LockTrigger(false);
    }

    public void OnLevelButtonEnter(int levelIndex)
    {
        if (isSelectingLevel)
        {
            LevelButtonClick(levelIndex, true);
        }
    }

    public int GetSelectedLevel()
    {
        return selectedLevel;
    }

    /// <summary>
    /// Hides at once without animating; input stays off until a later Animate finishes.
    /// </summary>
    public void HideLevelButtons()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    #endregion
}
