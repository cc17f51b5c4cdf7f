/*
 * Wires a level button's pointer enter, down and up events into the scene's EventTrigger at Start.
 * Each event is forwarded to the WorldChoiceMenuController singleton, with levelIndex for enter
 * and down. Both a Button and an EventTrigger must sit on the same object, since Start fetches
 * them there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LevelButtonEventsHandler : MonoBehaviour {
    public int levelIndex;
    
    private Button button;
    private EventTrigger eventTrigger;

    /// <summary>
    /// Si on veut ajouter d'autres évenements genre PointerDown
    /// Copier la méthode AddEventTrigger puis se renseigner sur les EventTriggerType
    /// </summary>
	void Start () {
        eventTrigger = GetComponent<EventTrigger>();
        button = GetComponent<Button>();
        
        AddEventTrigger(OnPointerEnter, EventTriggerType.PointerEnter);
        AddEventTrigger(OnPointerDown, EventTriggerType.PointerDown);
        AddEventTrigger(OnPointerUp, EventTriggerType.PointerUp);
    }

    /// <summary>
    /// This overload wraps an action that takes no arguments, dropping the event data. The next
    /// overload passes the data through. Each call appends a new entry, so calling it twice for one
    /// event type fires the handler twice.
    /// </summary>
    private void AddEventTrigger(UnityAction action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
        triggerEvent.AddListener((eventData) => action.Invoke());
        EventTrigger.Entry entry = new EventTrigger.Entry() { callback = triggerEvent, eventID = triggerType };
        eventTrigger.delegates.Add(entry);
    }

    private void AddEventTrigger(UnityAction<BaseEventData> action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
        triggerEvent.AddListener((eventData) => action.Invoke(eventData));
        EventTrigger.Entry entry = new EventTrigger.Entry() { callback = triggerEvent, eventID = triggerType };
        eventTrigger.delegates.Add(entry);
    }

    private void OnPointerDown(BaseEventData data)
    {
        // interactable is checked at event time, so a disabled button sends nothing even though
        // its triggers stay registered.
        if (button.interactable)
        {
            WorldChoiceMenuController.instance.OnLevelButtonDown(levelIndex);
        }
    }

    private void OnPointerUp(BaseEventData data)
    {
        if (button.interactable)
        {
            // Release carries no level index, so the controller must use the one it got on press.
            WorldChoiceMenuController.instance.OnLevelButtonUp();
        }
    }

    private void OnPointerEnter()
    {
        if (button.interactable)
        {
            WorldChoiceMenuController.instance.OnLevelButtonEnter(levelIndex);
        }
    }
}
