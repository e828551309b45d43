/*
 * One drawn reward, filled by CheckOut and handed to reward items.
 */
using Lottery;
using UnityEngine;

namespace Lottery
{
	public class RewardInfo
	{
		public RewardType rewardType;

		public string sprite;

		public int value;

		public int disintegrate;

		public bool special;

		public BaseItemModel model;
	}
}
