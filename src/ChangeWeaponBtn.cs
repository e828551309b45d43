/*
 * Shows this button only when the current level's PortableArms is 2, checked once at Start.
 */
using UnityEngine;

public class ChangeWeaponBtn : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (GameManager.CurrentPlayingLevel.PortableArms == 2)
        {
            gameObject.SetActive(true);
        }
        else {
            gameObject.SetActive(false);
        }
    }

}
