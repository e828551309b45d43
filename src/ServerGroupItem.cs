/*
 * Holds only a public index; Start and Update do nothing.
 */
using UnityEngine;


public class ServerGroupItem : MonoBehaviour
{

    public int index;
    public void Start()
    {

    }

    public void Update()
    {

    }

}
