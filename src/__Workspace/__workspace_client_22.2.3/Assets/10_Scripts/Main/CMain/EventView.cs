using UnityEngine;

// The event-time badge of a screen: its object and the label of the time left.
public class EventView
{
    public GameObject obj;
    public UILabel time;

    public EventView(Transform target)
    {
        obj = target.gameObject;
        time = target.FindChild("time").GetComponent<UILabel>();
    }
}
