/*
 * Shows or hides the tick's fill sprite; the value is write-only.
 */
using UnityEngine;

public class ProgressGridTick : MonoBehaviour {

    public UISprite fillSprite;

    public bool value
    {
        set
        {
            fillSprite.enabled = value;
        }
    }
}
