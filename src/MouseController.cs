/*
 * Debug-logs mouse activity: awake, press and release on this object's collider, and every frame
 * the left button is held.
 */
using UnityEngine;

public class MouseController : MonoBehaviour {

    void Awake()
    {
        DEBUG.Log("Mouse control awake!");
    }
    void OnMouseDown()
    {
        DEBUG.Log("Drag start!");
    }
    void OnMouseUp()
    {
        DEBUG.Log("Drag ended!");
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            DEBUG.Log("mouse down");
        }
    }
}
