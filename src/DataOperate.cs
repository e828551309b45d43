/// <summary>
/// Add, subtract, multiply, divide and replace operations, numbered 0 to 4 in order.
/// </summary>
public enum DataOperate {
    Add,
    Sub,
    Mul,
    Div,
    Replace,
}
