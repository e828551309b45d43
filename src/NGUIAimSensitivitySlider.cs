/*
 * Binds an NGUI slider to GameManager.AimSensitivity. Slider values from 0.1 to 1 map to three
 * times that sensitivity, and enabling the object restores the slider from the stored value.
 */
using UnityEngine;

public class NGUIAimSensitivitySlider : MonoBehaviour {
	private UISlider slider;
	private UILabel label;

	void Awake()
	{
		slider = base.GetComponent<UISlider>();
		label = slider.thumb.GetChild(0).GetComponent<UILabel>();

		EventDelegate.Add (slider.onChange, delegate() {
			if(slider.value <= 0.1f)
			{
				slider.value = 0.1f;
				label.text = "10%";
			}

			// For example, a slider value of 0.5 gives a sensitivity of 1.5.
			GameManager.AimSensitivity = Mathf.Clamp(slider.value, 0.1f, 1f) * 3;
		});
	}

	void OnEnable()
	{
		slider.value = GameManager.AimSensitivity / 3;
	}
}
