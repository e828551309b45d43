// ReSharper disable once CheckNamespace
namespace IAP
{
    /// <summary>
    /// The store's response codes that a purchase answer carries.
    /// </summary>
    public enum BillingResult
    {
        BillingResponseResultOk = 0,
        BillingResponseResultUserCanceled = 1,
    }
}
