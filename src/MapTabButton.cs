/*
 * A UIButton that switches between a selected and an unselected look, with SetSelect showing
 * exactly one of the two objects.
 */
using UnityEngine;

public class MapTabButton : UIButton
{
    public GameObject SelectedObject;
    public GameObject UnSelectedObject;

    public void SetSelect(bool isSelect)
    {
        if (isSelect)
        {
            SelectedObject.SetActive(true);
            UnSelectedObject.SetActive(false);
        }
        else
        {
            UnSelectedObject.SetActive(true);
            SelectedObject.SetActive(false);
        }
    }
}
