/*
 * Scene component with no behavior of its own; Start is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarResultController : MonoBehaviour
{
    public StarResultController() { }

    void Start()
    {
    }
}
