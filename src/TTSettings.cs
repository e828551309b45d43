/*
 * Holds per-store app identifiers and keys as a serialized asset, together with an app name and a
 * channel code. The Setup overloads copy new values into the fields chosen by the store or
 * operator argument and compare each one against the stored value. They return true when at least
 * one field changed. Read-only properties expose the values. For stores a switch does not list,
 * only the channel code is kept.
 */
using UnityEngine;

/// <summary>
/// Asset of TouTiao.
/// </summary>
public class TTSettings : ScriptableObject
{
    [SerializeField]
    string appName;
    public string AppName { get { return appName; } }

    [SerializeField]
    string channel = "X0000000";
    public string Channel { get { return channel; } }

    [SerializeField]
    string mmAppId = string.Empty;
    public string MMAppID { get { return mmAppId; } }
    [SerializeField]
    string mmAppKey = string.Empty;
    public string MMAppKey { get { return mmAppKey; } }

    [SerializeField]
    string miAppId = string.Empty;
    public string MiAppID { get { return miAppId; } }
    [SerializeField]
    string miAppKey = string.Empty;
    public string MiAppKey { get { return miAppKey; } }

    [SerializeField]
    int qh360AppId;
    public int QH360AppID { get { return qh360AppId; } }
    [SerializeField]
    string qh360AppKey = string.Empty;
    public string QH360AppKey { get { return qh360AppKey; } }
    [SerializeField]
    string qh360AppSecret = string.Empty;
    public string QH360AppSecret { get { return qh360AppSecret; } }

    [SerializeField]
    string baiduAppId = string.Empty;
    public string BaiduAppID { get { return baiduAppId; } }
    [SerializeField]
    string baiduAppKey = string.Empty;
    public string BaiduAppKey { get { return baiduAppKey; } }
    [SerializeField]
    string baiduAppSecret = string.Empty;
    public string BaiduAppSecret { get { return baiduAppSecret; } }
    [SerializeField]
    string baiduAppChannel = string.Empty;
    public string BaiduAppChannel { get { return baiduAppChannel; } }

    [SerializeField]
    string oppoAppId = string.Empty;
    public string OPPOAppID { get { return oppoAppId; } }
    [SerializeField]
    string oppoAppKey = string.Empty;
    public string OPPOAppKey { get { return oppoAppKey; } }
    [SerializeField]
    string oppoAppSecret = string.Empty;
    public string OPPOAppSecret { get { return oppoAppSecret; } }

    /// <summary>
    /// Setups the channel code.
    /// </summary>
    /// <returns><c>true</c>, if channel code was setuped, <c>false</c> otherwise.</returns>
    /// <param name="appInfo">App info.</param>
    bool setupChannelCode(string code)
    {
        // Both store-specific Setup overloads call this, so each of them also updates the channel
        // code.
        bool changed = false;

        if (channel != code)
        {
            channel = code;
            changed = true;
        }

        return changed;
    }

    /// <summary>
    /// Setup with the specified productName.
    /// </summary>
    /// <param name="appInfo">App info.</param>
    public bool Setup(string productName)
    {
        // Only the app name is touched; for example, "Game" passed over a stored "Game" returns
        // false.
        bool changed = false;

        if (appName != productName)
        {
            appName = productName;
            changed = true;
        }

        return changed;
    }

    /// <summary>
    /// Setup the specified code and appInfo.
    /// </summary>
    /// <param name="code">Code.</param>
    /// <param name="appInfo">App info.</param>
    public bool Setup(com.belranex.unity.OPT opt, string code, string appId, string appKey)
    {
        // changed starts from the channel comparison, so a new code alone makes the result true,
        // even for an operator the switch ignores.
        bool changed = setupChannelCode(code);

        // Only CMCC_MM stores keys here; for any other operator, appId and appKey are dropped.
        switch (opt)
        {
            case com.belranex.unity.OPT.CMCC_MM:
                {
                    if (mmAppId != appId)
                    {
                        mmAppId = appId;
                        changed = true;
                    }
                    if (mmAppKey != appKey)
                    {
                        mmAppKey = appKey;
                        changed = true;
                    }
                }
                break;
            default:
                break;
        }

        return changed;
    }

    /// <summary>
    /// Setup the specified chl, code, appInfo, appKey and appSecret.
    /// </summary>
    /// <param name="chl">Chl.</param>
    /// <param name="code">Code.</param>
    /// <param name="appInfo">App info.</param>
    /// <param name="appKey">App key.</param>
    /// <param name="appSecret">App secret.</param>
    public bool Setup(
        com.belranex.unity.Channel chl, string code,
        string appId, string appKey,
        string appSecret,
        string appChannel)
    {
        bool changed = setupChannelCode(code);

        if (channel != code)
        {
            channel = code;
            changed = true;
        }

        ////////////////////////////////// 小米
        switch (chl)
        {
            // This case uses only appId and appKey; appSecret and appChannel are not stored for
            // it.
            case com.belranex.unity.Channel.小米:
                {
                    if (miAppId != appId)
                    {
                        miAppId = appId;
                        changed = true;
                    }
                    if (miAppKey != appKey)
                    {
                        miAppKey = appKey;
                        changed = true;
                    }
                }
                break;
            case com.belranex.unity.Channel.奇虎360:
                {
                    // int.Parse throws FormatException for non-numeric text and OverflowException
                    // for values beyond the int range, which leaves the channel code already
                    // updated and these fields untouched.
                    int appid = int.Parse(appId);
                    if (qh360AppId != appid)
                    {
                        qh360AppId = appid;
                        changed = true;
                    }
                    if (qh360AppKey != appKey)
                    {
                        qh360AppKey = appKey;
                        changed = true;
                    }
                    if (qh360AppSecret != appSecret)
                    {
                        qh360AppSecret = appSecret;
                        changed = true;
                    }
                }
                break;
            // These four channels share the baiduApp fields, so setting up any one of them
            // overwrites the values stored for the others.
            case com.belranex.unity.Channel.百度助手:
            case com.belranex.unity.Channel.百度91:
            case com.belranex.unity.Channel.百度多酷:
            case com.belranex.unity.Channel.百度贴吧:
                {
                    if (baiduAppId != appId)
                    {
                        baiduAppId = appId;
                        changed = true;
                    }
                    if (baiduAppKey != appKey)
                    {
                        baiduAppKey = appKey;
                        changed = true;
                    }
                    if (baiduAppSecret != appSecret)
                    {
                        baiduAppSecret = appSecret;
                        changed = true;
                    }
                    // appChannel is stored only for this group; the other cases ignore it.
                    if (baiduAppChannel != appChannel)
                    {
                        baiduAppChannel = appChannel;
                        changed = true;
                    }
                }
                break;
            default:
                break;
        }

        // The result is true if the channel code or any field of the chosen case changed;
        // identical inputs return false.
        return changed;
    }
}
