/*
 * Attaches and detaches callbacks on a UI object's EventTrigger, adding that component when it is
 * missing. AddEvent returns the entry it creates, and that entry is what RemoveEvent needs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public static class UGUIExtension
{
    public static EventTrigger.Entry AddEvent(this UIBehaviour ui, EventTriggerType type, UnityAction action)
    {
        // Wraps a parameterless action so it can go through the BaseEventData overload.
        return ui.AddEvent(type, (arg0) => { action(); });
    }

    public static EventTrigger.Entry AddEvent(this UIBehaviour ui, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        var trigger = ui.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
            trigger = ui.gameObject.AddComponent<EventTrigger>();

        var entry = new EventTrigger.Entry
        {
            eventID = type,
            callback = new EventTrigger.TriggerEvent()
        };
        entry.callback.AddListener(new UnityAction<BaseEventData>(action));

        // Each call appends a new entry, so registering the same action twice makes it fire twice.
        trigger.triggers.Add(entry);

        return entry;
    }

    public static bool RemoveEvent(this UIBehaviour ui, EventTrigger.Entry entry)
    {
        var trigger = ui.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
            trigger = ui.gameObject.AddComponent<EventTrigger>();

        // Removal matches the exact entry returned by AddEvent and returns false if the list
        // doesn't hold it.
        return trigger.triggers.Remove(entry);
    }
}
