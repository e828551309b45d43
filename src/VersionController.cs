/*
 * Hides its own GameObject as soon as the component starts.
 */
using UnityEngine;

public class VersionController : MonoBehaviour {
	void Start () {
        gameObject.SetActive(false);
    }
}
