/*
 * Mission goal kinds with fixed numbers 1 to 9, where 0 is Undefined.
 */
using System;

[Serializable]
public enum GameMissionType
{
    Undefined = 0,
    TimeLimited = 1,
    SaveHostage = 2,
    Headshot = 3,
    MaxCombo = 4,
    DestoryCars = 5,
    HealthRemain = 6,
    AllAlliesAlive = 7,
    UseItems = 8,
    HitGrenade = 9,
}
