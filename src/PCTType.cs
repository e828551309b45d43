/// <summary>
/// Once is first, so it is 0 and the default.
/// </summary>
public enum PCTType {

    /// <summary>
    /// 立即操作
    /// </summary>
    Once,

    /// <summary>
    /// 闲置操作
    /// </summary>
    Idle,

    /// <summary>
    /// 循环操作
    /// </summary>
    Loop,
}
