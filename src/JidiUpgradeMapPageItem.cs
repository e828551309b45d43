using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The page marks under the base map: one per template (1-6), the shown one lit.
/// </summary>
public class JidiUpgradeMapPageItem : MonoBehaviour
{
    /// <summary>
    /// The lit mark of each template, in template order.
    /// </summary>
    public List<GameObject> Pages;

    public void SetValue(int jidiTempId)
    {
        for (int i = 0; i < Pages.Count; i++)
        {
            Pages[i].SetActive(i == jidiTempId - 1);
        }
    }
}
