/*
 * Hides this object's Renderer when it is at least DistanceFromCamera units from a camera and
 * shows it otherwise, rechecking every physics step; CustomCamera is used when assigned, otherwise
 * Camera.main.
 */
using UnityEngine;

public class QT_DistanceDropout : MonoBehaviour {
    public Camera CustomCamera;
    public float DistanceFromCamera = 25;

    void FixedUpdate() {
        if (CustomCamera) {
            // The comparison is inclusive, so with the default of 25 an object exactly 25 units
            // away is hidden.
            if (Vector3.Distance(CustomCamera.transform.position, transform.position) >= DistanceFromCamera) {
                gameObject.GetComponent<Renderer>().enabled = false;
            }
            else {
                gameObject.GetComponent<Renderer>().enabled = true;
            }
        }
        else {
            if (Vector3.Distance(Camera.main.transform.position, transform.position) >= DistanceFromCamera) {
                gameObject.GetComponent<Renderer>().enabled = false;
            }
            else {
                gameObject.GetComponent<Renderer>().enabled = true;
            }
        }
    }
}
