/*
 * Drives a Slider, an optional flash slider and an optional "current/max" Text from float messages
 * for player HP, player armor or an ally's HP. Start waits until AllyManager is initialised, then
 * pushes the current percentage through Handler once. A drop in value replays a fade pulse on the
 * flash image.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMsgUGUISlider : UIMsgCtrl<float>
{
	public Text text;
	public Slider slider;
	public Slider flash;
	public float duration;
	Image imgFlash;
	Tween fadeIn;
	Tween fadeOut;

	protected override void Awake()
	{
		base.Awake();
		if (flash)
		{
			imgFlash = flash.GetComponent<Image>();
			if (imgFlash)
			{
				// Both tweens stay paused and are not auto-killed so they can be restarted on
				// every hit; fadeIn chains into fadeOut.
				fadeIn = imgFlash.DOFade(1, 0.1f).Pause().SetAutoKill(false).SetEase(Ease.OutQuart).OnComplete(() =>
				{
					fadeOut.Restart();
				});
				fadeOut = imgFlash.DOFade(0, 0.1f).Pause().SetAutoKill(false).SetEase(Ease.Linear);
			}
		}
	}

	IEnumerator Start()
	{
		do
		{
			yield return new WaitForEndOfFrame();
		} while (!AllyManager.Instance || !AllyManager.Instance.IsInited);
		init();
	}

	AgentAlly GetAlly(int index)
	{
		// Ally indices are zero-based, so GetAlly(1) finds AllyIndex 0; it returns null if no ally
		// matches.
		return AllyManager.Instance.Allies.Find(ally => ally.AllyIndex == index - 1);
	}

	void init()
	{
		switch (msg)
		{
			case UIMsg.GamingPlayerHP:
				Handler(PlayerController.Player.CurrentHPPercent);
				break;
			case UIMsg.GamingPlayerArmor:
				Handler(PlayerController.Player.CurrentArmorPercent);
				break;
			case UIMsg.GamingAlly1HP:
				{
					var ally = GetAlly(1);
					if (ally)
					{
						Handler(ally.CurrentHPPercent);
					}
				}
				break;
			case UIMsg.GamingAlly2HP:
				{
					var ally = GetAlly(2);
					if (ally)
					{
						Handler(ally.CurrentHPPercent);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Starts at 1 (full), so the first lower value, e.g. 0.8, triggers a flash.
	/// </summary>
	float lastValue = 1f;
	protected override void Handler(float value)
	{
		handler();
		handler(slider, value);
		handler(flash, value);
		if (imgFlash && lastValue - value > 0)
		{
			fadeIn.Restart();
		}
		lastValue = value;
	}

	void handler()
	{
		if (text)
		{
			float cur = 0;
			float max = 0;
			switch (msg)
			{
				case UIMsg.GamingPlayerHP:
					cur = PlayerController.Player.CurrentHP;
					max = PlayerController.Player.MaxHP;
					break;
				case UIMsg.GamingPlayerArmor:
					cur = PlayerController.Player.CurrentArmor;
					max = PlayerController.Player.MaxArmor;
					break;
				case UIMsg.GamingAlly1HP:
					{
						var ally = GetAlly(1);
						if (ally)
						{
							cur = ally.CurrentHP;
							max = ally.MaxHP;
						}
					}
					break;
				case UIMsg.GamingAlly2HP:
					{
						var ally = GetAlly(2);
						if (ally)
						{
							cur = ally.CurrentHP;
							max = ally.MaxHP;
						}
					}
					break;
			}
			// Negative current values show as 0, e.g. cur -5 and max 100 give "0/100"; if no ally
			// is found, both stay 0.
			text.text = string.Format("{0:F0}/{1:F0}", cur < 0 ? 0 : cur, max);
		}
	}

	void handler(Slider target, float value)
	{
		if (target)
		{
			// Kills any running value tween first so a rapid update does not fight the previous
			// one.
			target.DOKill();
			if (duration > 0)
			{
				target.DOValue(value, duration);
			}
			else
			{
				target.value = value;
			}
		}
	}
}
