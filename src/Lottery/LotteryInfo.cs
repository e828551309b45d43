/*
 * Describes one weighted entry of a lottery table and pays it out. rate is the entry's weight, and
 * Rate is the running total up to it, set by the reward page. CheckOut compares a roll against
 * Rate and draws an amount between min and max. It credits currency, stock, fragments or
 * ownership, and returns a RewardInfo, or null when the roll misses or no item fits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lottery
{
	public class LotteryInfo
	{
		public LotteryType type;

		public int min = 1;

		public int max = 1;

		public int quality;

		public bool fragment;

		public int rate;

		/// <summary>
		/// Cumulative upper bound of this entry's slice, e.g. 100, 150, 200 for weights 100, 50,
		/// 50; the copy constructor does not copy it.
		/// </summary>
		public int Rate;

		private const int RatioOfEntiretyToFragment = 5;

		public RewardType Type
		{
			get
			{
				switch (type)
				{
				case LotteryType.Coin:
					return RewardType.Coin;
				case LotteryType.Diamond:
					return RewardType.Diamond;
				case LotteryType.Power:
					return RewardType.Power;
				case LotteryType.Decelerate:
				case LotteryType.RPG:
				case LotteryType.Drone:
				case LotteryType.Tracking:
				case LotteryType.Health:
					return RewardType.Item;
				default:
					// Types not listed, weapons and allies among them, become Fragment or Item
					// according to the fragment flag.
					return fragment ? RewardType.Fragment : RewardType.Item;
				}
			}
		}

		public LotteryInfo()
		{
		}

		public LotteryInfo(LotteryInfo info)
		{
			type = info.type;
			quality = info.quality;
			fragment = info.fragment;
			min = info.min;
			max = info.max;
			rate = info.rate;
		}

		public override string ToString()
		{
			return string.Format("index: {0}, quality: {1}, fragment: {2}, min: {3}, max: {4}, rate: {5}|{6}", type, quality, fragment, min, max, rate, Rate);
		}

		public RewardInfo CheckOut(int hit)
		{
			// A hit of 0 passes whenever Rate is 0 or more, which is how guaranteed draws bypass
			// the roll.
			if (hit <= Rate)
			{
				DEBUG.LogWithTag("Lottery", string.Format("hit: {0} -> {1}", hit, this));
				// max + 1 because the integer Range excludes its upper bound, so min 12 and max 16
				// yield 12 to 16.
				int num = UnityEngine.Random.Range(min, max + 1);
				RewardInfo rewardInfo = new RewardInfo
				{
					rewardType = Type,
					value = num
				};
				switch (type)
				{
				case LotteryType.Coin:
					GameManager.PlusOrMinusPlayerCash(num);
					rewardInfo.sprite = "coin";
					break;
				case LotteryType.Diamond:
					GameManager.PlusOrMinusPlayerDiamond(num);
					rewardInfo.sprite = "gems";
					break;
				case LotteryType.Power:
					ActionManager.Instance.Add(num);
					rewardInfo.sprite = "power";
					break;
				case LotteryType.Sweep:
					GameManager.PlusOrMinusPlayerSwapcard(num);
					rewardInfo.sprite = "Sweep";
					break;
				case LotteryType.Decelerate:
				case LotteryType.RPG:
				case LotteryType.Drone:
				case LotteryType.Tracking:
				case LotteryType.Health:
				{
					ItemModel item = ItemsDataBase.Instance.GetItem(type.ToString());
					item.ItemsStock += num;
					rewardInfo.sprite = item.PName;
					break;
				}
				case LotteryType.Weapon:
				case LotteryType.Armor:
				case LotteryType.Ally:
				{
					List<BaseItemModel> list;
					int num2 = quality;
					// Falls back to lower qualities while none exist: quality 3 tries 3, then 2,
					// then 1, and stops after 1 with the list possibly still empty.
					while ((list = ItemsDataBase.Instance.GetAllItemsByTypeAndQuality(type, num2)).Count == 0 && --num2 > 0)
					{
					}
					if (list.Count > 0)
					{
						BaseItemModel randomItem = list.GetRandomItem();
						if (fragment)
						{
							randomItem.CurrentFragments += num;
						}
						else if (randomItem.IsPurchased)
						{
							// A whole copy of an item already owned becomes 5 fragments per copy,
							// e.g. num 2 gives 10.
							rewardInfo.disintegrate = num * 5;
							randomItem.CurrentFragments += rewardInfo.disintegrate;
						}
						else
						{
							randomItem.IsPurchased = true;
							if (type == LotteryType.Weapon)
							{
								MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.Weapon);
							}
							else if (type == LotteryType.Armor)
							{
								MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.Equipment);
							}
							else if (type == LotteryType.Ally)
							{
								MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.Ally);
							}
						}
						rewardInfo.sprite = randomItem.PName;
						rewardInfo.model = randomItem;
					}
					else
					{
						// No item exists at any tried quality, so there is no reward and the
						// caller moves on to its next entry.
						return null;
					}
					// Whole items are flagged special; fragments are not.
					rewardInfo.special = !fragment;
					break;
				}
				case LotteryType.Ally2:
				{
					AllyModel allyByID = ItemsDataBase.Instance.GetAllyByID("Ally_02");
					allyByID.IsPurchased = true;
					rewardInfo.sprite = allyByID.PName;
					rewardInfo.model = allyByID;
					rewardInfo.special = !fragment;
					MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.Ally);
					break;
				}
				}
				return rewardInfo;
			}
			return null;
		}
	}
}
