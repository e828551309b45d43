/*
 * Loads the FPSManager prefab from Resources and spawns it as this object's child.
 */
using UnityEngine;

public class FPSManager : MonoBehaviour {

    void Awake() {
        var fpsManagerPrefab = Resources.Load<Transform>("FPSManager");

        var fpsManager = Instantiate(fpsManagerPrefab);

        fpsManager.SetParent(transform);
    }

}
