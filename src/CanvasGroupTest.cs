/*
 * Endlessly fades this object's CanvasGroup alpha to zero over one second and back with a DOTween
 * yoyo loop.
 */
using UnityEngine;
using DG.Tweening;

public class CanvasGroupTest : MonoBehaviour {

    protected CanvasGroup cg;

	void Start () 
    {
        cg = GetComponent<CanvasGroup>();
        DOTween.To(() => cg.alpha, (float x) =>
        {
            cg.alpha = x;
        }, 0.0f, 1.0f).SetLoops(-1, LoopType.Yoyo);
	}
	
	void Update ()
    {
	
	}
}
