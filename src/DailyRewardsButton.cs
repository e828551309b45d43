/*
 * Decides whether the daily reward panel should open by itself and copies its countdown onto a
 * label each frame.
 */
using UnityEngine;

public class DailyRewardsButton : MonoBehaviour
{
	public UILabel lbRemainTime;

	public bool AutoShow()
	{
		return DailyRewards.IsNewDay && !GameManager.IsGuiding;
	}

	private void Update()
	{
		if (lbRemainTime)
		{
			lbRemainTime.text = DailyRewards.RemainTime;
		}
	}
}
