/// <summary>
/// Purchasable item identifiers with fixed numbers. Values 1 to 26 run without gaps and 0 is
/// Undefined. CoinsPack11 and CoinsPack12 take 24 and 25, and SalePack4 to SalePack9 jump to 50 to
/// 55.
/// </summary>
public enum IAPSKU
{
    Undefined = 0,
    RemoveAds = 1,
    RecoverStamina = 2,
    VIP = 3,
    Ally1 = 4,
    Ally2 = 5,
    GoldAK47 = 6,
    GoldAWP = 7,
    SaleItems = 8,
    SalePack1 = 9,
    SalePack2 = 10,
    SalePack3 = 11,
    CoinsPack1 = 12,
    CoinsPack2 = 13,
    CoinsPack3 = 14,
    CoinsPack4 = 15,
    CoinsPack5 = 16,
    CoinsPack6 = 17,
    CoinsPack7 = 18,
    CoinsPack8 = 19,
    Tracking = 20,
    Drone = 21,
    RPG = 22,
    Decelerate = 23,

    CoinsPack11 = 24,
    CoinsPack12 = 25,

    Item = 26,

    SalePack4 = 50,
    SalePack5 = 51,
    SalePack6 = 52,
    SalePack7 = 53,
    SalePack8 = 54,
    SalePack9 = 55,
}
