/*
 * Holds references to a red-dot marker and its label, with no behavior.
 */
using UnityEngine;

public class SliderItem : MonoBehaviour {

    public GameObject Reddot;
    public UILabel ReddotLabel;
}
