public enum UITweenTypeDefine
{
    /// <summary>
    /// Special is 0, the default tween type.
    /// </summary>
    Special = 0,        //特殊
    Alpha,              //透明度
    Scale,              //缩放
}
