using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Switches cameras behind a fade: the cover fades in over the duration, the change runs while
/// the view is covered, and the cover fades out again over the same duration. The tweens do not
/// depend on this object staying active, so a change may hide it.
/// </summary>
public class CameraFade : MonoBehaviour
{
    /// <summary>
    /// The full-screen cover whose alpha is faded.
    /// </summary>
    public CanvasGroup Cover;

    public void ChangeCamera(Action change, float duration)
    {
        Cover.DOKill();
        Cover.DOFade(1f, duration).OnComplete(delegate
        {
            change();
            Cover.DOFade(0f, duration);
        });
    }
}
