/// <summary>
/// Mission goals. Members below 100 keep the numbers of their like-named DataType members, while
/// 100 to 104 have no DataType counterpart.
/// </summary>
public enum MissionType {
    KillEnemy = 1,
    HeadshotEnemy = 2,
    HeadshotKillEnemy = 3,
    HighestCombo = 5,
    RescueHostage = 6,
    UseItem = 7,
    GetItem = 8,
    Score = 9,
    UsePower = 12,
    PlayGame = 13,
    BuyIAP = 14,
    Upgrade = 15,
    PlayerLevel = 16,
    LevelBestCombo = 17,
    Headshot100 = 100,
    LimitTime = 101,
    AllyAlive = 102,
    PlayerHPRemain = 103,
    SpecifiedWeapon = 104,
}
