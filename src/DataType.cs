/// <summary>
/// Tracked data kinds with fixed numbers: 0 is Undefined and 18 to 20 are skipped. Each MissionType
/// member below 100 reuses the number of its like-named member here.
/// </summary>
public enum DataType {

    Undefined = 0,
    KillEnemy = 1,
    HeadshotEnemy = 2,
    HeadshotKillEnemy = 3,
    ShotsFired = 4,
    HighestCombo = 5,
    RescueHostage = 6,
    UseItem = 7,
    GetItem = 8,
    Score = 9,
    Exp = 10,
    Coin = 11,
    UsePower = 12,
    PlayGame = 13,
    BuyIAP = 14,
    Upgrade = 15,
    PlayerLevel = 16,
    LevelBestCombo = 17,

    LotterySilver = 21,
    LotteryGold = 22,

    TotalStar = 23,
    TotalCup = 24,
}
