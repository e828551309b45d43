/*
 * Resets and updates the sibling UIRect's anchors at Start and again on every re-enable after
 * Start, via OnLocalize.
 */
using UnityEngine;

public class UIManualAnchor : MonoBehaviour {

	bool mStarted = false;

	void OnEnable () {
		if(mStarted) {
			OnLocalize();
		}
	}

	void Start () {
		mStarted = true;
		OnLocalize();
	}

	void OnLocalize () {
		OnManualTrigger();
	}

	void OnManualTrigger () {
		UIRect rect = GetComponent<UIRect>();
		rect.ResetAndUpdateAnchors();
	}
}
