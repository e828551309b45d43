/*
 * Shows and hides two ally tip slots (0 and 1), each made of a background image, a text and an
 * indicator image that each carry a DOTweenAnimation. Awake records the first instance as the
 * static Instance, caches the tween components of each slot and starts both slots hidden.
 * showHelpTip and showThxTip reveal a slot through showTip, then write its localized message.
 * hideTip makes a slot invisible again. Any index other than 0 or 1 changes nothing in any of
 * these methods.
 */
using UnityEngine;

public class AllyTipManager : MonoBehaviour
{
    protected const float TIP_DURATION = 10.0f;

    public UnityEngine.UI.Image bgImage1;
    public UnityEngine.UI.Text tipText1;
    public UnityEngine.UI.Image indicatorImage1;

    public UnityEngine.UI.Image bgImage2;
    public UnityEngine.UI.Text tipText2;
    public UnityEngine.UI.Image indicatorImage2;

    protected float TIP_Reset_Duration;

    /// <summary>
    /// Set by the first Awake to run and read through Instance.
    /// </summary>
    protected static AllyTipManager m_Instance;

    public static AllyTipManager Instance { get { return m_Instance; } }

    private DG.Tweening.DOTweenAnimation imageTweener1;
    private DG.Tweening.DOTweenAnimation textTweener1;
    private DG.Tweening.DOTweenAnimation indicatorTweener1;

    private DG.Tweening.DOTweenAnimation imageTweener2;
    private DG.Tweening.DOTweenAnimation textTweener2;
    private DG.Tweening.DOTweenAnimation indicatorTweener2;

    protected void Awake()
    {
        // Only the first instance becomes Instance; any later one destroys its own GameObject.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Each DOTweenAnimation must sit on the same GameObject as its image or text. hideTip(0)
        // runs after caching so slot 0 starts invisible.
        imageTweener1 = bgImage1.GetComponent<DG.Tweening.DOTweenAnimation>();
        textTweener1 = tipText1.GetComponent<DG.Tweening.DOTweenAnimation>();
        indicatorTweener1 = indicatorImage1.GetComponent<DG.Tweening.DOTweenAnimation>();
        hideTip(0);

        imageTweener2 = bgImage2.GetComponent<DG.Tweening.DOTweenAnimation>();
        textTweener2 = tipText2.GetComponent<DG.Tweening.DOTweenAnimation>();
        indicatorTweener2 = indicatorImage2.GetComponent<DG.Tweening.DOTweenAnimation>();
        hideTip(1);
    }

    private void showTip(int index)
    {
        switch (index)
        {
            case 0:
                // images
                bgImage1.canvasRenderer.SetAlpha(1.0f);
                tipText1.canvasRenderer.SetAlpha(1.0f);
                indicatorImage1.canvasRenderer.SetAlpha(1.0f);
                // animation
                imageTweener1.DORestart();
                textTweener1.DORestart();
                indicatorTweener1.DORestart();

                imageTweener1.DOPlayById("Ally1TipImage");
                textTweener1.DOPlayById("Ally1TipText");
                indicatorTweener1.DOPlayById("Ally1IndicatorImage");
                break;
            case 1:
                // images
                bgImage2.canvasRenderer.SetAlpha(1.0f);
                tipText2.canvasRenderer.SetAlpha(1.0f);
                indicatorImage2.canvasRenderer.SetAlpha(1.0f);
                // animation
                imageTweener2.DORestart();
                textTweener2.DORestart();
                indicatorTweener2.DORestart();

                imageTweener2.DOPlayById("Ally2TipImage");
                textTweener2.DOPlayById("Ally2TipText");
                indicatorTweener2.DOPlayById("Ally2IndicatorImage");
                break;
        }
    }
    /// <summary>
    /// showTip runs first, then the text is replaced, so the same slot can switch between the help
    /// and thanks messages.
    /// </summary>
    public void showHelpTip(int index)
    {
        showTip(index);
        switch (index)
        {
            case 0:
                tipText1.text = Localization.Get("msg-ally-help");
                break;
            case 1:
                tipText2.text = Localization.Get("msg-ally-help");
                break;
        }
    }
    public void showThxTip(int index)
    {
        showTip(index);
        switch (index)
        {
            case 0:
                tipText1.text = Localization.Get("msg-ally-thanks");
                break;
            case 1:
                tipText2.text = Localization.Get("msg-ally-thanks");
                break;
        }
    }

    /// <summary>
    /// Only the alpha is changed here; the tweens are left as they are, and showTip restarts them
    /// on the next reveal.
    /// </summary>
    public void hideTip(int index)
    {
        switch (index)
        {
            case 0:
                bgImage1.canvasRenderer.SetAlpha(0.0f);
                tipText1.canvasRenderer.SetAlpha(0.0f);
                indicatorImage1.canvasRenderer.SetAlpha(0.0f);
                break;
            case 1:
                bgImage2.canvasRenderer.SetAlpha(0.0f);
                tipText2.canvasRenderer.SetAlpha(0.0f);
                indicatorImage2.canvasRenderer.SetAlpha(0.0f);
                break;
        }
    }
}
