/*
 * Forwards each dot's pointer events to the shared DrawLine component. Pressing, dragging and
 * entering this dot call OnDotDown, OnDotUpdate and OnDotEnter. Needs an EventTrigger component on
 * the same object and a scene object named LineDrawer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DotManager : MonoBehaviour
{
    GameObject lineDrawer;

    /// <summary>
    /// One neighbor of this dot. dotValue holds the edge state "false", "firstLine" or "true", and
    /// isTwoLines marks an edge that can be drawn twice.
    /// </summary>
    [System.Serializable]
    public struct DotsDict
    {
        public GameObject dotObject;
        public string dotValue;
        public bool isTwoLines;
    }

    public DotsDict[] connectedDotsDict;
    
    void Start()
    {
        lineDrawer = GameObject.Find("LineDrawer");

        EventTrigger.Entry entryDown = new EventTrigger.Entry();
        entryDown.eventID = EventTriggerType.PointerDown;
        entryDown.callback.AddListener((eventData) => { lineDrawer.GetComponent<DrawLine>().OnDotDown(this.gameObject); });
        this.gameObject.GetComponent<EventTrigger>().triggers.Add(entryDown);

        EventTrigger.Entry entryDrag = new EventTrigger.Entry();
        entryDrag.eventID = EventTriggerType.Drag;
        entryDrag.callback.AddListener((eventData) => { lineDrawer.GetComponent<DrawLine>().OnDotUpdate(); });
        this.gameObject.GetComponent<EventTrigger>().triggers.Add(entryDrag);

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((eventData) => { lineDrawer.GetComponent<DrawLine>().OnDotEnter(this.gameObject); });
        this.gameObject.GetComponent<EventTrigger>().triggers.Add(entry);

        Debug.Log("All done");
    }

    void Update()
    {
        
    }
}
