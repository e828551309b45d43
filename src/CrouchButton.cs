/*
 * Deactivates its own GameObject as soon as it wakes, hiding it.
 */
using UnityEngine;

public class CrouchButton : MonoBehaviour {

    void Awake() {
        gameObject.SetActive(false);
    }

}
