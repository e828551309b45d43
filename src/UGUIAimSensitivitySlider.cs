/*
 * Binds a UI slider to the global aim sensitivity: the slider writes the setting on change, and
 * enabling the object reads it back into the slider and refreshes the percent label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIAimSensitivitySlider : MonoBehaviour
{
    public Slider m_Slider;
    public Image m_Image;
    public Text m_Text;

    private float maxValue;

    void Awake()
    {
        if (m_Slider)
        {
            maxValue = m_Slider.maxValue;
            m_Slider.onValueChanged.AddListener(OnSliderValueChanged);
        }
    }

    void OnSliderValueChanged(float value)
    {
        // The stored value is clamped to at least 0.3, while the label shows the raw slider value
        // as a share of maxValue: 1.5 of 3 reads 50%.
        GameManager.AimSensitivity = Mathf.Clamp(value, 0.3f, maxValue);

        m_Text.text = GetAimSensitivityPercent(value);
    }

    string GetAimSensitivityPercent(float currentValue)
    {
        return (currentValue / maxValue * 100).ToString("N0") + "%";
    }

    void OnEnable()
    {
        if (m_Slider)
        {
            // Setting value fires onValueChanged when it differs, which writes the setting back
            // through the clamp.
            m_Slider.value = GameManager.AimSensitivity;

            m_Text.text = GetAimSensitivityPercent(m_Slider.value);
        }
    }

    void OnDestroy()
    {
        if (m_Slider)
        {
            m_Slider.onValueChanged.RemoveListener(OnSliderValueChanged);
        }
    }
}
