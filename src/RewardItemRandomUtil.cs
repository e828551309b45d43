using UnityEngine;

/// <summary>
/// The free reward of a golden treasure box: one draw from a weighted table of coins, diamonds and
/// consumables (by item name, as ItemsDataBase.GetItem takes it).
/// </summary>
public static class RewardItemRandomUtil
{
	public class RewardItem
	{
		/// <summary>
		/// "coins", "diamonds" or an item name.
		/// </summary>
		public string itemName;
		public int amount;
	}

	private static readonly RewardItem[] Table =
	{
		new RewardItem { itemName = "coins", amount = 1000 },
		new RewardItem { itemName = "diamonds", amount = 10 },
		new RewardItem { itemName = "Decelerate", amount = 1 },
		new RewardItem { itemName = "RPG", amount = 1 },
		new RewardItem { itemName = "Health", amount = 1 },
	};

	/// <summary>
	/// Weights of the Table entries, out of 100.
	/// </summary>
	private static readonly int[] Weights = { 50, 20, 10, 10, 10 };

	/// <summary>
	/// A new reward drawn from the table; null (nothing) when the drawn item is not in the
	/// player's items.
	/// </summary>
	public static RewardItem getFreeRewardItem()
	{
		int roll = Random.Range(0, 100);
		int i = 0;
		while (roll >= Weights[i])
		{
			roll -= Weights[i++];
		}
		var pick = Table[i];
		if (pick.itemName != "coins" && pick.itemName != "diamonds" && ItemsDataBase.Instance.GetItem(pick.itemName) == null)
		{
			return null;
		}
		return new RewardItem { itemName = pick.itemName, amount = pick.amount };
	}
}
