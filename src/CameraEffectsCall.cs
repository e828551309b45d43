/*
 * Registers this component's depth with CameraEffects while a UI view whose name matches this
 * GameObject's name is shown, and withdraws it on hide or when disabled.
 */
using UnityEngine;

public class CameraEffectsCall : MonoBehaviour 
{
    public float depth;
    private void OnEnable()
    {
        BaseViewPage.OnUIStateChanged += OnStateChange;
    }
    private void OnDisable()
    {
        CameraEffects.Remove(this);
        BaseViewPage.OnUIStateChanged -= OnStateChange;
    }
    private void OnStateChange(bool isShow, BaseViewPage view)
    {
        if (name.Equals(view.name))
        {
            if (isShow)
                CameraEffects.Add(this);
            else CameraEffects.Remove(this);
        }
    }
}
