/*
 * Shows a reload bar. A positive value is the reload time in seconds and fills the slider to 1
 * over that time; zero or less hides the slider and resets it.
 */
using DG.Tweening;
using UnityEngine.UI;

public class UIMsgWeaponReload : UIMsgCtrl<float>
{
    public Slider slider;
    public Text remain;

    void Start()
    {
        Handler(0);
    }

    protected override void Handler(float value)
    {
        if (slider != null)
        {
            slider.DOKill();
            if (value > 0f)
            {
                slider.gameObject.SetActive(true);
                slider.DOValue(1, value).OnUpdate(() =>
                {
                    if (remain != null)
                        remain.text = ((1 - slider.value) * value).ToString("F1");
                });
            }
            else
            {
                slider.gameObject.SetActive(false);
                slider.value = 0;
            }
        }
    }
}
