using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace IAP
{
    /// <summary>
    /// The billing events IAPInitialize raises to every listener in IAPInitialize.IEvents.
    /// </summary>
    public interface IIAPEvent
    {
        void OnQueryInventorySucceeded(List<IAPInfo> infos);

        void OnQueryInventoryFailed(string error);

        void OnPurchaseSucceeded(IAPInfo info);

        void OnPurchaseFailed(IAPInfo info, int code, string error);

        void OnRestoreSucceeded();

        void OnRestoreFailed(string error);

        void OnTransactionRestored(IAPInfo info);
    }
}
