/*
 * Animates a long integer on an NGUI label by extending UITweener: the tweener calls OnUpdate with
 * a progress factor, which writes the value property, which formats the number and sets the label
 * text. The Begin overloads start from whatever value is currently held, so chained calls roll on
 * from the last number rather than from zero.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Tween the label's number - useful to show "claiming rewards" kind of effect
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Number")]
public class TweenLong : UITweener
{
	public long from = 0L;
	public long to = 1L;
	public string numberFormat = "{0:N0}";

	UILabel mLabel;
	public long currentNum = 0L;

	public UILabel Label
	{
		get
		{
			if (mLabel == null)
			{
				// Looked up once and cached: own component first, then children; if neither has a
				// UILabel the tweener logs and disables itself.
				mLabel =  base.GetComponent<UILabel>();
				if (mLabel == null)
				{
					mLabel = base.GetComponentInChildren<UILabel>();
								
					if (mLabel == null)
					{
						DEBUG.LogError ("TweenNumber needs an UILabel to work with",this);
						base.enabled = false;
					}
				}	
			}

			return mLabel;
		}
	}

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public long value
	{
		get
		{
			return currentNum;
		}
		set
		{
			currentNum = value;

			string labelStr;

			// An empty format falls back to plain ToString; with the default {0:N0}, 1234567 shows
			// group separators, as 1,234,567 in an English culture.
			if (!string.IsNullOrEmpty(numberFormat))
			{
				labelStr = string.Format(numberFormat, currentNum);
			}
			else
			{
				labelStr = currentNum.ToString();
			}

			Label.text = labelStr;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished) 
	{ 
		// Mathf.Lerp works in float and clamps the factor, so the end step assigns to directly to
		// land on the exact target.
		if (factor == 1) 
		{value = to;}
		else 
		{value = (long)Mathf.Lerp (from, to, factor);}
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenLong Begin (GameObject go, long speedPerSecond, long targetNum) 
	{
		TweenLong comp = UITweener.Begin<TweenLong>(go, 1f);
		comp.from = comp.currentNum;
		comp.to = targetNum;

		//根据每秒money回滚的速度和差量，来算实际的动画长度
		float tempDuration = speedPerSecond == 0 ? 0 : Mathf.Abs((float)(comp.to - comp.from) / speedPerSecond);
		tempDuration = Mathf.Min(tempDuration, 2f);
		comp.duration = tempDuration;

		// A zero duration samples the end state immediately and disables the tweener, so the label
		// jumps straight to the target.
		if (tempDuration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}

		return comp;
	}

	static public TweenLong Begin (GameObject go, float duration, long targetNum) 
	{
		TweenLong comp = UITweener.Begin<TweenLong>(go, 1f);
		comp.from = comp.currentNum;
		comp.to = targetNum;
		comp.duration = duration;

		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}

		return comp;
	}

	static public TweenLong Begin (GameObject go, float duration, long targetNum, string numFormat) 
	{
		TweenLong comp = UITweener.Begin<TweenLong>(go, 1f);
		comp.from = comp.currentNum;
		comp.to = targetNum;
		comp.duration = duration;
		comp.numberFormat = numFormat;

		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}

		return comp;
	}

	/// <summary>
	/// The int and uint overloads widen to long and reuse the speed-based Begin.
	/// </summary>
	static public TweenLong Begin (GameObject go, int speedPerSecond, int targetNum)
	{
		return Begin(go, (long)speedPerSecond, (long)targetNum);
	}

	static public TweenLong Begin (GameObject go, int speedPerSecond, uint targetNum)
	{
		return Begin(go, (long)speedPerSecond, (long)targetNum);
	}
}
