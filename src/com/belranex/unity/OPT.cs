namespace com.belranex.unity
{
    /// <summary>
    /// The operator a build is made for. CMCC_MM has no entry in ChineseAndroid.opts.
    /// </summary>
    public enum OPT
    {
        Default,
        ChinaTelecom,
        ChinaUnicom,
        ChinaMobile,
        NoReduce,
        CMCC_MM,
    }
}
