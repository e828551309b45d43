/*
 * Returns a discount of 5 for any name passed to Get.
 */
using UnityEngine;

public class Discount : MonoBehaviour
{
    public static int Get(string cName)
    {
        return 5;
    }
}
