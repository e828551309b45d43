/*
 * Routes clicks on this GameObject to the onClick delegate list set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIEventHandler : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private UIEventListener listener;

    void Awake()
    {
        listener = UIEventListener.Get(this.gameObject);
        // This assignment replaces any onClick handler the listener already had.
        listener.onClick = delegate(GameObject go)
        {
            EventDelegate.Execute(onClick);
        };
    }
}
