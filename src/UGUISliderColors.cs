using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the color of the specified image based on the value of the slider and the two colors it points between.
/// </summary>

public class UGUISliderColors : MonoBehaviour
{
    public Image image;
    public Color[] colors = new[] { Color.red, Color.yellow, Color.green };

    private Slider mSlider;
    private Image mImage;

    void Start()
    {
        mSlider = GetComponent<Slider>();
        mImage = GetComponent<Image>();
        Update();
    }

    void Update()
    {
        if (image == null || colors.Length == 0) return;
        // Uses the Slider on this object, or falls back to this object's Image fill amount.
        float val = mSlider != null ? mSlider.value : mImage.fillAmount;
        // Spreads 0..1 across the colour stops. With three colours, 0.75 becomes 1.5, halfway
        // between yellow and green.
        val *= colors.Length - 1;
        int ch = Mathf.FloorToInt(val);
        Color col = colors[0];

        // A negative value keeps the first colour.
        if (ch >= 0)
        {
            if (ch + 1 < colors.Length)
            {
                float lerp = val - ch;
                col = Color.Lerp(colors[ch], colors[ch + 1], lerp);
            }
            else if (ch < colors.Length)
            {
                col = colors[ch];
            }
            else
            {
                col = colors[colors.Length - 1];
            }
        }

        // Only RGB follows the slider; the image keeps its own alpha.
        col.a = image.color.a;
        image.color = col;
    }
}
