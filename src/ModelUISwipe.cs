/*
 * Turns a released drag on this NGUI widget into next or previous model navigation, scaling the
 * drag by the root's pixel size adjustment.
 */
using UnityEngine;

public class ModelUISwipe : MonoBehaviour {
    public ModelController Model;
    public float SwipeThreadHold = 50;

    float pixelSizeAdjustment = 1;

    void Awake() {
        if (Application.isPlaying) {
            pixelSizeAdjustment = UIRoot.GetPixelSizeAdjustment(gameObject);
        }
    }

    void OnPress(bool isDown) {
        if (!isDown && UICamera.currentTouch != null) {
            ProcessSwipe();
        }
    }

    void ProcessSwipe() {
        var delta = UICamera.currentTouch.totalDelta;
        delta *= pixelSizeAdjustment;

        // A leftward drag past the threshold, for example -80 against 50, calls Next, and a
        // rightward one calls Previous. Neither happens while the model is animating.
        if (delta.x < -SwipeThreadHold) {
            if (!Model.IsModelAnimating()) {
                UIModelState.Instance.Next();
            }
        } else if (delta.x > SwipeThreadHold) {
            if (!Model.IsModelAnimating()) {
                UIModelState.Instance.Previous();
            }
        }
    }
}
