public enum GameResultDefine
{
    /// <summary>
    /// Victory is 0, so an unset result reads as a victory.
    /// </summary>
    Victory = 0,    //胜利
    Loose,          //失败
    End             //结束
}
