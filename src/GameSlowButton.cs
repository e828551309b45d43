/*
 * Button handler that asks TimeManager to slow time with 0.3 and 5.
 */
using UnityEngine;

public class GameSlowButton : MonoBehaviour {

    public void OnSlowButtonClick() {
        TimeManager.SlowTime(0.3f, 5f);
    }

}
