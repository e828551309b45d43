/*
 * Queues localized wave and hit messages and shows them one at a time on a fading text, while the
 * progress text is set directly and stays visible. Update takes the next queued message only on
 * every fifth frame and only while the display is free. It shows the message at full alpha and
 * restarts the two-second timer made in Awake. When that timer fires, the text fades out over two
 * seconds, and the display is freed for the next message only once the fade completes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CentralTips : MonoBehaviour
{
    public enum Type
    {
        WaveTip,
        HitTip,
    }

    public Text WaveTipText;
    public Text ProgressTipText;

    private CanvasGroup _waveCanvasGroup;
    private CanvasGroup _progressCanvasGroup;
    /// <summary>
    /// Cleared while a message is on screen and set again only when the fade-out completes, so
    /// queued messages never overlap.
    /// </summary>
    private bool _canDisplayTips;
    private PCT _pct;

    private readonly Queue<string> _tipsList = new Queue<string>();

    private void Awake()
    {
        _waveCanvasGroup = WaveTipText.GetComponent<CanvasGroup>();
        _waveCanvasGroup.alpha = 0;
        _waveCanvasGroup.blocksRaycasts = false;
        if (ProgressTipText)
        {
            // The progress group sits on the text's parent, whereas the wave group is taken from
            // the text object itself.
            _progressCanvasGroup = ProgressTipText.transform.parent.GetComponent<CanvasGroup>();
            _progressCanvasGroup.alpha = 0;
            _progressCanvasGroup.blocksRaycasts = false;
        }

        _tipsList.Clear();
        _canDisplayTips = true;

        _pct = PersistentCoroutine.Timer(2f, SetCanvasGroup).SetType(PCTType.Idle);
    }

    public void SetTips(Type type, int param = 0)
    {
        switch (type)
        {
            case Type.WaveTip:
                _tipsList.Enqueue(Localization.Format("wave-tips", param));
                break;
            case Type.HitTip:
                _tipsList.Enqueue(Localization.Get("survivor-hit-tips"));
                break;
        }
    }

    public void SetProgressTips(string txt)
    {
        ProgressTipText.text = txt;
        _progressCanvasGroup.alpha = 1;
    }

    private void Update()
    {
        // Checking only on every fifth frame means a newly queued message can wait up to four
        // frames before it appears.
        if (Time.frameCount % 5 != 0
            || !_canDisplayTips
            || _tipsList.Count <= 0)
        {
            return;
        }
        _canDisplayTips = false;
        _waveCanvasGroup.alpha = 1;
        WaveTipText.text = _tipsList.Dequeue();
        _pct.Restart();
    }

    private void SetCanvasGroup()
    {
        _waveCanvasGroup.DOFade(0, 2).SetUpdate(true).OnComplete(() =>
        {
            _waveCanvasGroup.blocksRaycasts = false;
            _canDisplayTips = true;
        });
    }

}
