using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace IAP
{
    /// <summary>
    /// The billing front: the products of every IAPSKU, queried from the store (OnePF), purchases
    /// and restore, with the results sent to the IIAPEvent listeners and to a purchase's own
    /// callback.
    /// </summary>
    public static class IAPInitialize
    {
        /// <summary>
        /// The products bought once: the ad removal, VIP, the gold guns and the allies. The rest
        /// (coins, stamina, items, sale packs) are consumed.
        /// </summary>
        private static readonly IAPSKU[] NonConsumables =
        {
            IAPSKU.RemoveAds, IAPSKU.VIP, IAPSKU.GoldAK47, IAPSKU.GoldAWP, IAPSKU.Ally1, IAPSKU.Ally2,
        };

        public static IAPStore Store = IAPStore.Google;

        public static readonly List<IIAPEvent> IEvents = new List<IIAPEvent>();

        /// <summary>
        /// Every product with its store details; null until the inventory query has answered.
        /// </summary>
        public static List<IAPInfo> All { get; private set; }

        public static bool IsReady
        {
            get { return All != null; }
        }

        public static event Action OnReady;

        static IAPInitialize()
        {
            QueryInventory();
        }

        private static void QueryInventory()
        {
            var skus = Enum.GetValues(typeof(IAPSKU)).Cast<IAPSKU>().Where(s => s != IAPSKU.Undefined).ToList();
            var details = OnePF.OpenIAB.queryInventory(skus.Select(s => s.ToString()).ToArray());
            All = skus.Select(sku =>
            {
                var info = NewInfo(sku);
                var d = details.Find(x => x.Sku == info.Sku);
                if (d != null)
                {
                    info.Details = (IAPInfo.IapDetails) d;
                }
                return info;
            }).ToList();
            var infos = All.FindAll(info => !info.Invisible);
            IEvents.ToList().ForEach(e => e.OnQueryInventorySucceeded(infos));
            if (OnReady != null)
            {
                OnReady();
            }
        }

        private static IAPInfo NewInfo(IAPSKU sku)
        {
            return new IAPInfo(new IAPBase {SKU = sku, NonConsumable = NonConsumables.Contains(sku)})
            {
                Details = new IAPInfo.IapDetails(sku.ToString()),
            };
        }

        /// <summary>
        /// The product of a SKU; one without store details (price null) when the store has not
        /// listed it.
        /// </summary>
        public static IAPInfo GetIAPInfo(IAPSKU sku)
        {
            return (All == null ? null : All.Find(info => info.SKU == sku)) ?? NewInfo(sku);
        }

        /// <summary>
        /// Starts a purchase; the answer goes to the IIAPEvent listeners. False if it could not
        /// start (store not ready, or another purchase pending). The store here has no online-pay
        /// choice, so useOnlinePay is not used.
        /// </summary>
        public static bool Purchase(IAPSKU sku, bool? useOnlinePay = null)
        {
            return Purchase(sku, (Action<IAPSKU, bool, int, string>) null);
        }

        /// <summary>
        /// Starts a purchase whose answer also goes to callback(sku, paid, code, message).
        /// </summary>
        public static bool Purchase(IAPSKU sku, Action<IAPSKU, bool, int, string> callback)
        {
            if (!IsReady || sku == IAPSKU.Undefined)
            {
                return false;
            }
            var info = GetIAPInfo(sku);
            return OnePF.OpenIAB.purchaseProduct(info.Sku,
                s =>
                {
                    info.IsPurchased = true;
                    info.IsOwned = true;
                    IEvents.ToList().ForEach(e => e.OnPurchaseSucceeded(info));
                    if (callback != null)
                    {
                        callback(sku, true, (int) BillingResult.BillingResponseResultOk, null);
                    }
                },
                (s, code, error) =>
                {
                    IEvents.ToList().ForEach(e => e.OnPurchaseFailed(info, code, error));
                    if (callback != null)
                    {
                        callback(sku, false, code, error);
                    }
                });
        }

        /// <summary>
        /// Restores the products bought once that the store reports paid.
        /// </summary>
        public static bool Restore()
        {
            if (!IsReady)
            {
                return false;
            }
            foreach (var sku in OnePF.OpenIAB.restoreTransactions())
            {
                var info = All.Find(i => i.Sku == sku);
                if (info != null && info.NonConsumable)
                {
                    info.IsOwned = true;
                    IEvents.ToList().ForEach(e => e.OnTransactionRestored(info));
                }
            }
            IEvents.ToList().ForEach(e => e.OnRestoreSucceeded());
            return true;
        }
    }
}
