namespace Lottery
{
	/// <summary>
	/// How a drawn reward is shown.
	/// </summary>
	public enum RewardType
	{
		Coin,
		Diamond,
		Power,
		Item,
		Fragment,
		Other,
	}
}
