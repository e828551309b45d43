/*
 * Shows one mission reward: the name selects the sprite, and the amount appears as "x" plus a
 * thousands-separated number.
 */
using UnityEngine;

public class MissionRewardItem : MonoBehaviour {
	public GameObject RewardGroup;
	public UISprite RewardSprite;
	public UILabel RewardLabel;

	public void setValue(string rewardName, int amount)
	{
		RewardSprite.spriteName = rewardName;
		RewardSprite.MakePixelPerfect();
		RewardLabel.text = "x"+amount.ToString("N0");
	}
}
