using UnityEngine;

/// <summary>
/// Activates its own object on Start.
/// </summary>
public class PlatformController : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        gameObject.SetActive(true);
    }
}
