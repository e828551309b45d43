namespace com.belranex.unity
{
    /// <summary>
    /// The distribution channel of a build. ChineseAndroid names them in English and TTSettings by
    /// their Chinese names; the Chinese names are the same values. The four Baidu channels are
    /// paired with the four Baidu names in order.
    /// </summary>
    public enum Channel
    {
        Null,
        Mi,
        QH360,
        Tencent1049,
        Tencent1148,
        Tencent230,
        Baidu,
        Baidu_HY_2014,
        Baidu_HY_2015,
        Baidu_HY_2015_11,
        Lenovo1024,
        Lenovo_0122,
        JinLi1117,
        JinLi281,
        OPPO,
        Vivo,
        HuaWei,
        Kupai,
        ZhongXing,
        UC,

        小米 = Mi,
        奇虎360 = QH360,
        百度助手 = Baidu,
        百度91 = Baidu_HY_2014,
        百度多酷 = Baidu_HY_2015,
        百度贴吧 = Baidu_HY_2015_11,
    }
}
