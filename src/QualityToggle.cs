/*
 * Sets a UIToggle to show whether its quality level is the current one, and on click offers to
 * switch to that level.
 */
using UnityEngine;
using belranex.UI;

public class QualityToggle : MonoBehaviour {

    public DeviceQuality quality;

	// Use this for initialization
	void Awake () {
        GetComponent<UIToggle>().value = GameManager.Quality == quality;
    }

    void OnClick()
    {
        if(GameManager.Quality != quality)
        {
            // The callback ignores its result argument: it stores the quality and quits the
            // application.
            UIPopup.ShowMessage("msg-android-set-quality-restart-game", result =>{
                GameManager.Quality = quality;
                Application.Quit();                
            }, "lb-quit-game");
        } 
    }
}
