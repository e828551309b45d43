/// <summary>
/// Item categories: Undefine is -1, then the others run from 0 to 5.
/// </summary>
[System.Serializable]
public enum ItemTypes {
    Undefine = -1,
    PrimaryWeapon = 0,
    SecondaryWeapon = 1,
    Armor = 2,
    Ally = 3,
    Item = 4,
    Exp = 5,
}
