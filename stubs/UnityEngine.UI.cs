// Stand-in for Unity's UI module (UnityEngine.UI, UnityEngine.EventSystems): not Unity's code. The components
// keep what is set on them; an EventTrigger keeps its entries for the host to call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter,
        PointerDown,
        Drag
    }

    public class BaseEventData
    {
    }

    public class EventTrigger : Component
    {
        public List<Entry> triggers = new List<Entry>();

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public class TriggerEvent
        {
            readonly List<Action<BaseEventData>> listeners = new List<Action<BaseEventData>>();

            public void AddListener(Action<BaseEventData> call)
            {
                listeners.Add(call);
            }

            public void Invoke(BaseEventData eventData)
            {
                listeners.ForEach(listener => listener(eventData));
            }
        }
    }
}
