using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class EventTriggerExtension
{
    /// <summary>Adds to the object's EventTrigger an entry of the given type that calls back with the text.</summary>
    public static void AttachEventTrigger(this GameObject go, Action<string> callback, string text, EventTriggerType type)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = go.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(data => callback(text));
        trigger.triggers.Add(entry);
    }
}
