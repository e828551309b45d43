/*
 * Builds one paused shake tween in Start and plays it on demand; on completion it rewinds itself,
 * so each Play starts from the unshaken position.
 */
using DG.Tweening;
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    private Vector3 toPosition = new Vector3(30f, 50f, 0f);
    private Tween tweener;

    public ShakeCamera() { }

    void Start()
    {
        tweener = this.transform.DOShakePosition(.5f, toPosition, 10, 90, false)
            .OnComplete(()=>{tweener.Rewind();})
            .SetEase(Ease.OutQuad)
            .Pause();
    }

    public void ShakeCameraPosition()
    {
        tweener.Play();
    }
}
