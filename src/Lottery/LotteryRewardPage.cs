/*
 * Runs silver and gold lottery draws and shows their rewards as a pooled grid of items. Initialize
 * must run first: it merges each tier's special and normal tables into one list and stamps every
 * entry with a cumulative Rate. Open, and Again after a paid purchase, draw at once, pay out
 * through LotteryInfo.CheckOut and spawn hidden grid items. ShowAll then reveals them one per 0.1
 * s tick before enabling the buttons. The special lists and the merged lists share the same entry
 * objects.
 */
using System;
using System.Collections.Generic;
using Lottery;
using belranex.UI;
using UnityEngine;

namespace Lottery
{
	public class LotteryRewardPage : BaseViewPage
	{
		private const float time = 0.1f;

		public UIGrid grid;

		public GameObject btnOK;

		public GameObject btnAgain;

		public GameObject iconCoin;

		public GameObject iconDiamond;

		public UILabel lbPrice;

		/// <summary>
		/// Looping reveal timer, kept so that a repeat ShowAll can close the previous one.
		/// </summary>
		private PCT pct;

		private LotteryViewPage.Type mType;

		private bool mTenfold;

		private int price;

		public GameObject buttonsGroup;

		public UILabel titleLabel;

		/// <summary>
		/// Reward items spawned by the current draw, in draw order; clearAll empties it.
		/// </summary>
		private List<LotteryRewardItem> all = new List<LotteryRewardItem>();

		/// <summary>
		/// Silver entries that a tenfold silver draw grants once each, on top of their share of
		/// single rolls.
		/// </summary>
		private List<LotteryInfo> listSilverSpecial = new List<LotteryInfo>
		{
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 1,
				fragment = true,
				min = 1,
				max = 2,
				rate = 100
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 1,
				fragment = true,
				min = 1,
				max = 2,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.RPG,
				min = 1,
				max = 1,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Diamond,
				min = 12,
				max = 16,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Power,
				min = 15,
				max = 20,
				rate = 100
			},
			new LotteryInfo
			{
				type = LotteryType.Diamond,
				min = 15,
				max = 20,
				rate = 100
			}
		};

		private List<LotteryInfo> listSilverNormal = new List<LotteryInfo>
		{
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 2,
				fragment = true,
				min = 1,
				max = 2,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 3,
				fragment = true,
				min = 1,
				max = 1,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 2,
				fragment = true,
				min = 1,
				max = 2,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 3,
				fragment = true,
				min = 1,
				max = 1,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Decelerate,
				min = 1,
				max = 1,
				rate = 100
			},
			new LotteryInfo
			{
				type = LotteryType.Drone,
				min = 1,
				max = 1,
				rate = 100
			},
			new LotteryInfo
			{
				type = LotteryType.Diamond,
				min = 16,
				max = 19,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Power,
				min = 20,
				max = 25,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Diamond,
				min = 18,
				max = 22,
				rate = 50
			}
		};

		private List<LotteryInfo> listGoldSpecial = new List<LotteryInfo>
		{
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 2,
				min = 1,
				max = 1,
				rate = 20
			},
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 3,
				fragment = true,
				min = 5,
				max = 8,
				rate = 30
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 3,
				fragment = true,
				min = 5,
				max = 8,
				rate = 30
			},
			new LotteryInfo
			{
				type = LotteryType.Drone,
				min = 1,
				max = 1,
				rate = 50
			},
			new LotteryInfo
			{
				min = 10000,
				max = 12000,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Power,
				min = 100,
				max = 120,
				rate = 100
			}
		};

		private List<LotteryInfo> listGoldNormal = new List<LotteryInfo>
		{
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 1,
				min = 1,
				max = 1,
				rate = 20
			},
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 3,
				min = 1,
				max = 1,
				rate = 5
			},
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 4,
				min = 1,
				max = 1,
				rate = 5
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 1,
				min = 1,
				max = 1,
				rate = 20
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 2,
				min = 1,
				max = 1,
				rate = 20
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 3,
				min = 1,
				max = 1,
				rate = 5
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 4,
				min = 1,
				max = 1,
				rate = 5
			},
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 1,
				fragment = true,
				min = 5,
				max = 8,
				rate = 100
			},
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 2,
				fragment = true,
				min = 5,
				max = 8,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Weapon,
				quality = 4,
				fragment = true,
				min = 5,
				max = 8,
				rate = 20
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 1,
				fragment = true,
				min = 5,
				max = 8,
				rate = 100
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 2,
				fragment = true,
				min = 5,
				max = 8,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Ally,
				quality = 4,
				fragment = true,
				min = 5,
				max = 8,
				rate = 20
			},
			new LotteryInfo
			{
				type = LotteryType.Decelerate,
				min = 1,
				max = 1,
				rate = 100
			},
			new LotteryInfo
			{
				type = LotteryType.RPG,
				min = 1,
				max = 1,
				rate = 100
			},
			new LotteryInfo
			{
				min = 15000,
				max = 16000,
				rate = 50
			},
			new LotteryInfo
			{
				type = LotteryType.Power,
				min = 150,
				max = 170,
				rate = 50
			}
		};

		private List<LotteryInfo> listSilver;

		private List<LotteryInfo> listGold;

		public void Initialize()
		{
			grid.gameObject.SetActive(false);
			listSilver = new List<LotteryInfo>();
			listGold = new List<LotteryInfo>();
			int num = 0;
			List<LotteryInfo> target = new List<LotteryInfo>();
			// Captures num and target by reference, so resetting them between tiers restarts the
			// running total and switches the destination list.
			Action<LotteryInfo> action = delegate(LotteryInfo info)
			{
				info.Rate = (num += info.rate);
				target.Add(info);
			};
			num = 0;
			target = listSilver;
			// Silver special entries come first: weights 100, 50, 50, 50, 100, 100 give Rates 100
			// up to 450. The normal entries then carry the total on to exactly 1000.
			this.listSilverSpecial.ForEach(action);
			this.listSilverNormal.ForEach(action);
			num = 0;
			target = listGold;
			// Gold adds up the same way: 280 from the special entries and 720 from the normal
			// ones, ending at 1000.
			this.listGoldSpecial.ForEach(action);
			this.listGoldNormal.ForEach(action);
		}

		public void Open(LotteryViewPage.Type type, bool tenfold = false)
		{
			mType = type;
			mTenfold = tenfold;
			iconCoin.SetActive(type == LotteryViewPage.Type.Silver);
			iconDiamond.SetActive(type == LotteryViewPage.Type.Gold);
			int num2;
			// The price is kept for Again. N0 formats it with group separators, e.g. 12000 as
			// 12,000 in cultures that use commas.
			price = (num2 = LotteryViewPage.GetPrice(type, tenfold));
			lbPrice.text = num2.ToString("N0");
			// Rewards are drawn and paid out before the page opens; the grid stays hidden until
			// ShowAll.
			lottery();
			titleLabel.text = Localization.Get("lb-RewardComming");
			buttonsGroup.SetActive(false);
			UIManager.Instance.OpenPopPage(this);
		}

		private void lottery()
		{
			switch (mType)
			{
			case LotteryViewPage.Type.Silver:
				if (mTenfold)
				{
					tenSilver();
				}
				else
				{
					oneSilver();
				}
				break;
			case LotteryViewPage.Type.Gold:
				if (mTenfold)
				{
					tenGold();
				}
				else
				{
					oneGold();
				}
				break;
			}
		}

		private void oneSilver()
		{
			// Rolls 1 to 1000 and takes the first entry whose Rate reaches the roll; e.g. 120
			// lands on the second entry (Rate 150). If that entry yields no reward, the next one,
			// whose Rate is also above the roll, is tried.
			int hit = UnityEngine.Random.Range(1, 1001);
			foreach (LotteryInfo item in listSilver)
			{
				if (check(item, hit))
				{
					break;
				}
			}
		}

		private void tenSilver()
		{
			// Changes only the order in which the special entries are paid and shown; listSilver
			// keeps its order, and the Rates stay as set.
			listSilverSpecial.Shuffle();
			foreach (LotteryInfo item in listSilverSpecial)
			{
				// No hit argument, so each special entry pays out; with 6 entries, 4 single rolls
				// fill the draw up to 10.
				check(item);
			}
			int num = listSilverSpecial.Count;
			while (num < 10)
			{
				oneSilver();
				num++;
			}
		}

		private void oneGold()
		{
			// The first single gold draw, when the recorded gold lottery count is 0, always gives
			// the fixed ally instead of a roll; tenfold draws skip this rule.
			if (!mTenfold && DataCollector.Query(DataType.LotteryGold, null).Value == 0)
			{
				// Rate stays 0 and hit is 0, so CheckOut passes.
				LotteryInfo lotteryInfo = new LotteryInfo();
				lotteryInfo.type = LotteryType.Ally2;
				check(lotteryInfo);
			}
			else
			{
				int hit = UnityEngine.Random.Range(1, 1001);
				foreach (LotteryInfo item in listGold)
				{
					if (check(item, hit))
					{
						break;
					}
				}
			}
		}

		private void tenGold()
		{
			listGoldSpecial.Shuffle();
			foreach (LotteryInfo item in listGoldSpecial)
			{
				check(item);
			}
			// Gold special also has 6 entries, leaving 4 rolls; mTenfold is true here, so none of
			// them takes the first-draw rule.
			int num = listGoldSpecial.Count;
			while (num < 10)
			{
				oneGold();
				num++;
			}
		}

		/// <summary>
		/// A hit of 0 forces a payout. A null reward spawns nothing and returns false, so the
		/// caller's loop goes on.
		/// </summary>
		private bool check(LotteryInfo lottery, int hit = 0)
		{
			RewardInfo rewardInfo = lottery.CheckOut(hit);
			if (rewardInfo != null)
			{
				GameObject gameObject = UIPrefabPoolManager.Spawn("LotteryRewardItem");
				// Spawned fully transparent and named by its index, waiting for ShowAll to reveal
				// it.
				gameObject._TweenAlpha(false, 0f);
				gameObject.name = all.Count.ToString();
				gameObject.transform.SetParent(grid.transform);
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
				LotteryRewardItem component = gameObject.GetComponent<LotteryRewardItem>();
				component.Initialize();
				component.SetValue(rewardInfo);
				all.Add(component);
			}
			return rewardInfo != null;
		}

		public void ShowAll()
		{
			titleLabel.text = Localization.Get("title-lottery");
			buttonsGroup.SetActive(true);
			grid.gameObject.SetActive(true);
			grid.Reposition();
			btnOK.SetActive(false);
			btnAgain.SetActive(false);
			int idx = 0;
			Action action = delegate
			{
				// Each tick reveals one item, and the tick after the last closes the timer and
				// shows the buttons; e.g. 10 items take 11 ticks of 0.1 s.
				if (idx < all.Count)
				{
					all[idx].Show(0.1f);
					idx++;
				}
				else
				{
					pct.Close();
					pct = null;
					btnOK.SetActive(true);
					btnAgain.SetActive(true);
				}
			};
			// Closes a running timer so that only one reveal loop exists.
			if (pct != null)
			{
				pct.Close();
				pct = null;
			}
			pct = PersistentCoroutine.Timer(0.1f, action).SetType(PCTType.Loop);
			pct.Start();
		}

		private void clearAll()
		{
			grid.gameObject.SetActive(false);
			// Returns every spawned item to the pool before the list is emptied.
			all.ForEach(delegate(LotteryRewardItem item)
			{
				UIPrefabPoolManager.Despawn(item.gameObject);
			});
			all.Clear();
		}

		public override void OnShow()
		{
			base.OnShow();
			doShow();
		}

		public void doShow()
		{
			// Any type other than the enum's zero value shows the gold box.
			UITreasureBox.Show((mType != 0) ? TreasureBoxType.Gold : TreasureBoxType.Silver, string.Empty, null, 0f);
		}

		public void Close()
		{
			UIManager.Instance.ClosePopPage(this);
			clearAll();
		}

		public void Again()
		{
			Action action = delegate
			{
				clearAll();
				lottery();
				titleLabel.text = Localization.Get("lb-RewardComming");
				buttonsGroup.SetActive(false);
				doShow();
			};
			// The redraw is passed as the purchase call's callback, using the price saved by Open:
			// cash for silver, diamonds for gold.
			switch (mType)
			{
			case LotteryViewPage.Type.Silver:
				GameManager.PurchaseActionWithCash(price, action);
				break;
			case LotteryViewPage.Type.Gold:
				GameManager.PurchaseActionWithDiamond(price, action, 0);
				break;
			}
		}
	}
}
