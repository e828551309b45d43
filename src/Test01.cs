using UnityEngine;
using System.Collections;

public class Test01 : MonoBehaviour
{

    public GameObject prefab;
    // Use this for initialization
    IEnumerator Start()
    {
        // Spawns a copy every two seconds while the object is active; nothing here destroys the
        // copies.
        while (true)
        {
            yield return new WaitForSeconds(2);
            Instantiate(prefab);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
