using UnityEngine;

/// <summary>
/// Customized slider of FPS Gun
/// </summary>
[RequireComponent(typeof(UISlider))]
public class FPSGunSlider : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Gameobject of current script
    /// </summary>
    public GameObject m_GameObject { get; private set; }

    /// <summary>
    /// Displayed slider
    /// </summary>
    private UISlider slider;

    /// <summary>
    /// Second slider, used to make subtly gradient effect
    /// </summary>
    public UISlider subSlider;

    /// <summary>
    /// Fix length of the slider
    /// </summary>
    private const int fixLenght = 32;

    /// <summary>
    /// Default slider length
    /// </summary>
    private int defaultLenght;

    /// <summary>
    /// Slider label
    /// </summary>
    public UILabel label;

    #endregion

    #region Public methods

    /// <summary>
    /// Set percentage of the slider length
    /// </summary>
    /// <param name="targetLengthPencentage"></param>
    public void SetSliderLength(float targetLengthPencentage)
    {
        if (m_GameObject == null)
        {
            Init();
        }

        // The width grows from fixLenght to the authored width; for example, 0.5 with a default of
        // 232 gives 100 + 32 = 132.
        int displayLength = Mathf.RoundToInt(Mathf.Clamp01(targetLengthPencentage) * (defaultLenght - fixLenght));

        slider.backgroundWidget.width = displayLength + fixLenght;
    }

    /// <summary>
    /// Set value of the sub slider
    /// </summary>
    /// <param name="subSliderValuePencentage"></param>
    public void SetSubSliderValue(float subSliderValuePencentage)
    {
        // Out-of-range input is clamped into 0..1.
        subSlider.value = Mathf.Clamp01(subSliderValuePencentage);
    }

    /// <summary>
    /// Set value of the slider
    /// </summary>
    /// <param name="sliderValuePencentage"></param>
    public void SetSliderValue(float sliderValuePencentage)
    {
        // Needs Init to have run first, through Awake or SetActive.
        slider.value = Mathf.Clamp01(sliderValuePencentage);
    }

    /// <summary>
    /// Set text of the slider label
    /// </summary>
    /// <param name="localizedText"></param>
    public void SetLabelText(string localizedText)
    {
        label.text = localizedText;
    }

    public void SetActive(bool isActive)
    {
        if (m_GameObject == null)
        {
            Init();
        }
        m_GameObject.SetActive(isActive);
    }

    #endregion

    #region private methods 

    private void Awake()
    {
        if (m_GameObject == null)
        {
            Init();
        }
    }

    /// <summary>
    /// Records the authored background width as the 100% length; running it again after a resize
    /// would change that baseline.
    /// </summary>
    private void Init()
    {
        slider = GetComponent<UISlider>();
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }
        m_GameObject = gameObject;
        defaultLenght = slider.backgroundWidget.width;
    }

    #endregion
}
