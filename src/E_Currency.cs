/// <summary>
/// None is 0, so an unset currency means none.
/// </summary>
public enum E_Currency
{
    None = 0,
    Money,  //amount of money owned by the user
    Gold    //amount of diamonds owned by the user
};
