/// <summary>
/// Body is 0, the default. Barrel, at 6, is the only non-body part.
/// </summary>
public enum E_BodyPart {
    /// <summary>
    /// 身体
    /// </summary>
    Body = 0,
    /// <summary>
    /// 头部
    /// </summary>
    Head = 1,
    /// <summary>
    /// 左手
    /// </summary>
    LeftArm = 2,
    /// <summary>
    /// 右手
    /// </summary>
    RightArm = 3,
    /// <summary>
    /// 左脚
    /// </summary>
    LeftLeg = 4,
    /// <summary>
    /// 右脚
    /// </summary>
    RightLeg = 5,
    /// <summary>
    /// 枪管
    /// </summary>
    Barrel = 6,
}
