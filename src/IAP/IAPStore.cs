// ReSharper disable once CheckNamespace
namespace IAP
{
    /// <summary>
    /// The billing store of the build. Values above 9999 stand for extensible Android stores, which
    /// count as China (IAPUtils.IsValid).
    /// </summary>
    public enum IAPStore
    {
        Undefined = 0,
        Google = 1,
        China = 2,
    }
}
