/*
 * Turns a pointer click into a call to LoadManager.loadUI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using belranex.Actions;

public class MenuButton : MonoBehaviour {
    public void OnPointerClick()
    {
        LoadManager.loadUI();
    }
}
