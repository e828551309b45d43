/*
 * Quits the application when GameExitCallback receives the result string "1".
 */
using UnityEngine;

public class CMGC_Exit : MonoBehaviour
{
    void GameExitCallback(string result)
    {
        if (result == "1")
        {
            Application.Quit();
        }
    }
}
