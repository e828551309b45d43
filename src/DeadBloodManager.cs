/*
 * Fades two overlay images. Hurt flashes one in and back out, and Dying shows the other at full
 * opacity and then fades it away. Awake builds both tweens paused with auto-kill off, so later
 * calls can restart them repeatedly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DeadBloodManager : MonoBehaviour
{
    public Image hurt;
    public Image dying;

    public static DeadBloodManager Instance { get; private set; }

    private Tween tweenHurt;
    private Tween tweenDying;

    private readonly Color show = new Color(1f, 1f, 1f, 1f);
    private readonly Color hide = new Color(1f, 1f, 1f, 0f);

    void Awake()
    {
        Instance = this;
        // 受伤 动画
        if (hurt)
        {
            hurt.color = hide;
            // Fades to opaque in 0.25 s, then the yoyo loop fades it back, a 0.5 s flash in total.
            tweenHurt = hurt.DOFade(1, 0.25f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutExpo)
                .SetAutoKill(false).Pause();
        }

        if (dying)
        {
            dying.color = hide;
            tweenDying = dying.DOFade(0, 5f).SetEase(Ease.InQuad).SetAutoKill(false).Pause();
        }
    }

    private void OnDestroy()
    {
        tweenHurt.Kill();
        tweenDying.Kill();
    }

    public void Hurt()
    {
        if (!hurt) return;
        tweenHurt.Restart();
    }

    public void Dying()
    {
        if (!dying) return;
        // The tween fades from the current alpha to 0 over 5 s, so the image is made opaque first.
        dying.color = show;
        tweenDying.Restart();
    }
}
