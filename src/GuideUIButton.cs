/*
 * Keeps the tutorial's click overlay on top of a target control. The overlay takes the target's
 * world x and y but keeps its own z, then shifts by the centre of the target's BoxCollider and
 * copies that collider's size so the hit areas match. A click on the background shows an animation
 * that hides after 2 seconds, and each click restarts that timer.
 */
using UnityEngine;

public class GuideUIButton : MonoBehaviour
{
    public BoxCollider Collider;
    public GameObject BgAni;

    public void SetTargetPosition(GameObject target)
    {
        Vector3 position = target.transform.position;
        transform.position = new Vector3(position.x, position.y, transform.position.z);
        BoxCollider collider = target.GetComponent<BoxCollider>();
        if (collider != null)
        {
            transform.localPosition += new Vector3(collider.center.x,
                collider.center.y, 0);
            Collider.size = collider.size;
        }
    }

    public void OnBgClick()
    {
        CancelInvoke("EndBgAni");
        BgAni.SetActive(true);
        Invoke("EndBgAni",2);
    }

    private void EndBgAni()
    {
        BgAni.SetActive(false);
    }
}
