namespace Lottery
{
	/// <summary>
	/// What a lottery entry gives. Coin must stay 0: entries that set no type pay coins. Item entries
	/// are named after their item (ItemsDataBase.GetItem(type.ToString())).
	/// </summary>
	public enum LotteryType
	{
		Coin = 0,
		Diamond,
		Power,
		Sweep,
		Decelerate,
		RPG,
		Drone,
		Tracking,
		Health,
		Weapon,
		Armor,
		Ally,
		Ally2,
	}
}
