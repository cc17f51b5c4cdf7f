/*
 * Routes a level button's pointer enter, down and up events to the bonus level controller
 * singleton, passing levelIndex for enter and down. Start adds the entries to an EventTrigger on
 * the same object, so the object needs both an EventTrigger and a Button. Each callback first
 * checks the Button's interactable flag, so disabled levels ignore both presses and drags over
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class BonusLevelButtonEventsHandler : MonoBehaviour
{
    public int levelIndex;

    private Button button;
    private EventTrigger eventTrigger;

    #region Mono methods
    void Start()
    {
        eventTrigger = GetComponent<EventTrigger>();
        button = GetComponent<Button>();

        AddEventTrigger(OnPointerEnter, EventTriggerType.PointerEnter);
        AddEventTrigger(OnPointerDown, EventTriggerType.PointerDown);
        AddEventTrigger(OnPointerUp, EventTriggerType.PointerUp);
    }

    /// <summary>
    /// Overload for callbacks with no event data; the listener drops the BaseEventData.
    /// OnPointerEnter takes no parameter, so it binds to this one.
    /// </summary>
    private void AddEventTrigger(UnityAction action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
        triggerEvent.AddListener((eventData) => { action(); });
        EventTrigger.Entry entry = new EventTrigger.Entry { callback = triggerEvent, eventID = triggerType };
        // Appending to the trigger's entry list registers the callback at runtime, after any
        // entries it already holds.
        eventTrigger.delegates.Add(entry);
    }

    private void AddEventTrigger(UnityAction<BaseEventData> action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
        triggerEvent.AddListener((eventData) => { action(eventData); });
        EventTrigger.Entry entry = new EventTrigger.Entry { callback = triggerEvent, eventID = triggerType };
        eventTrigger.delegates.Add(entry);
    }
    #endregion


    #region Events delegates
    private void OnPointerDown(BaseEventData data)
    {
        if (button.interactable)
        {
            BonusLevelButtonsController.instance.OnLevelButtonDown(levelIndex);
        }
    }

    private void OnPointerUp(BaseEventData data)
    {
        if (button.interactable)
        {
            BonusLevelButtonsController.instance.OnLevelButtonUp();
        }
    }

    /// <summary>
    /// Entering a button only changes the selection while the controller records that a press is
    /// held.
    /// </summary>
    private void OnPointerEnter()
    {
        if (button.interactable)
        {
            BonusLevelButtonsController.instance.OnLevelButtonEnter(levelIndex);
        }
    }
    #endregion
}
