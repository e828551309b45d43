/*
 * Binds a UISlider to AudioController.volume: moving the slider sets the volume, and enabling
 * reloads the slider from it.
 */
using UnityEngine;

public class AudioSlider : MonoBehaviour 
{
	UISlider slider;
	UILabel label;

	void Awake()
	{
		slider = GetComponent<UISlider>();
		label = slider.thumb.GetChild(0).GetComponent<UILabel>();
		EventDelegate.Add(slider.onChange, ()=>{
			AudioController.volume = slider.value;
		});
	}
	void OnEnable()
	{
		slider.value = AudioController.volume;
	}
}
