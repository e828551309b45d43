/// <summary>
/// The promotions: the gold guns that are sold only on sale, and the sale package of the day.
/// </summary>
public static class SaleManager
{
	public enum Promotion
	{
		GoldAK47,
		GoldAWP,
	}

	/// <summary>
	/// What the sale package holds.
	/// </summary>
	public class SPInfo
	{
		public string Title;
		public int Discount;
		public int Diamond;
		public int Coin;
		public int Revive;
		public int Variable;
		public int Decelerate;
	}

	/// <summary>
	/// The PName of a promotion's gun.
	/// </summary>
	public static string GetPName(Promotion promotion)
	{
		switch (promotion)
		{
			case Promotion.GoldAK47:
				return "zhuqiang_gold";
			case Promotion.GoldAWP:
				return "fuqiang_gold";
		}
		return string.Empty;
	}

	public static SPInfo GetInfo()
	{
		return new SPInfo
		{
			Title = "sale-title-package",
			Discount = 50,
			Diamond = 100,
			Coin = 10000,
			Revive = 2,
			Variable = 2,
			Decelerate = 2,
		};
	}
}
