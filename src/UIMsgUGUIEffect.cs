/*
 * On any message, shows and restarts a DOTween animation whose completion hides its GameObject
 * again; it starts hidden.
 */
using DG.Tweening;
using UnityEngine;

public class UIMsgUGUIEffect : UIMsgCtrl<object>
{
	public DOTweenAnimation Anim;
	protected override void Awake()
	{
		base.Awake();
		Anim.tween.OnComplete(() =>
		{
			Anim.gameObject.SetActive(false);
		});
		Anim.gameObject.SetActive(false);
	}
	protected override void Handler(object value)
	{
		if (Anim != null)
		{
			Anim.gameObject.SetActive(true);
			Anim.DORestart();
		}
	}
}
