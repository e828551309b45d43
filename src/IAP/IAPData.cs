using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace IAP
{
    public partial class IAPObject
    {
        [System.Serializable]
        public class IAPExtra
        {
            public IAPStore Store;
            public bool Unavailable;
            public string StoreSku;
        }

        [System.Serializable]
        public class IAPTest
        {
            public string Price;
            public string Title;
            public string Description;
        }
    }

    [System.Serializable]
    public class SkuDetails
    {
        /// <summary>
        /// The actual id.
        /// </summary>
        public IAPSKU SKU;

        /// <summary>
        /// Formatted price of the consumable for display
        /// </summary>
        public string Price;

        /// <summary>
        /// Title of the in-app-product.
        /// </summary>
        public string Title;

        /// <summary>
        /// Description of the in-app-product.
        /// </summary>
        public string Description;

        /// <summary>
        /// IAPSKU.ToString().
        /// property getter only.
        /// </summary>
        public string Sku
        {
            get { return SKU.ToString(); }
        }


        public SkuDetails(string sku, string price, string title, string description)
        {
            // Enum.Parse is case-sensitive and throws unless the string is exactly an IAPSKU
            // member name, or throws on null, so store product ids must match the enum names.
            SKU = (IAPSKU) System.Enum.Parse(typeof (IAPSKU), sku);
            Price = price;
            Title = title;
            Description = description;
        }

        /// <summary>
        /// Throws for any OnePF Sku that is not an IAPSKU member name, because the constructor
        /// parses it.
        /// </summary>
        public static explicit operator SkuDetails(OnePF.SkuDetails o)
        {
            return new SkuDetails(o.Sku, o.Price, o.Title, o.Description);
        }
    }

    [System.Serializable]
    public partial class IAPObject : IAPBase
    {
        /// <summary>
        /// The actual id on the store can be different from the SKU used in the application.
        /// </summary>
        public string StoreSku;

        /// <summary>
        /// Extra test data & exclusion info.
        /// </summary>
        public List<IAPExtra> Extras;

        /// <summary>
        /// Used in editor testing.
        /// </summary>
        public IAPTest Test;

        /// <summary>
        /// Cached index into Extras, where -1 means no Google entry. It is set on first use only,
        /// so later edits to Extras are not seen.
        /// </summary>
        private int? eIdx;

        private IAPExtra Extra
        {
            get
            {
                if (!eIdx.HasValue)
                {
                    // Only the Google entry is looked up, whatever store is active. Extras must
                    // not be null here.
                    eIdx = Extras.FindIndex(extra => extra.Store == IAPStore.Google); // lazy eval
                }
                // With no Google entry, a fresh IAPExtra is returned, so StoreSku is null and
                // Unavailable is false.
                return eIdx.Value > -1 ? Extras[eIdx.Value] : new IAPExtra();
            }
        }

        /// <summary>
        /// Returns the actual product id on the current store.
        /// </summary>
        public string RealStoreSku
        {
            // Example: StoreSku "coins_100" with a Google extra of "coins_100_gp" gives
            // "coins_100_gp". An empty or null extra id falls back to "coins_100".
            get { return !string.IsNullOrEmpty(Extra.StoreSku) ? Extra.StoreSku : StoreSku; }
        }

        /// <summary>
        /// Returns true if this item can be purchased on the current store.
        /// </summary>
        public bool Available
        {
            get
            {
                // All three must hold. An item with no store id on either level is never
                // available.
                return IAPSKU.Undefined != SKU &&
                       !string.IsNullOrEmpty(RealStoreSku) &&
                       false == Extra.Unavailable;
            }
        }

        /// <summary>
        /// Returns the actual product id for a given store.
        /// </summary>
        /// <param name="store">The IAPStore to query for.</param>
        public string GetRealStoreSku(IAPStore store)
        {
            // Find returns null when no entry matches, so an empty IAPExtra stands in. Unlike
            // Extra, this is not cached and accepts any store.
            IAPExtra extra = Extras.Find(e => e.Store == store) ?? new IAPExtra();
            return !string.IsNullOrEmpty(extra.StoreSku) ? extra.StoreSku : StoreSku;
        }
    }

    [System.Serializable]
    public class IAPInfo : IAPBase
    {
        public class IapDetails
        {
            private readonly string _Sku;
            private readonly string _Price;
            private readonly string _Title;
            private readonly string _Description;
           

            /// <summary>
            /// Leaves price, title and description null, so display code must allow for them.
            /// </summary>
            public IapDetails(string sku)
            {
                _Sku = sku;
            }

            public IapDetails(string sku, string price, string title, string description)
            {
                _Sku = sku;
                _Price = price;
                _Title = title;
                _Description = description;
            }

            public string Sku
            {
                get { return _Sku; }
            }

            public string Price
            {
                get { return _Price; }
            }

            public string Title
            {
                get { return _Title; }
            }

            public string Description
            {
                get { return _Description; }
            }

            public static explicit operator IapDetails(OnePF.SkuDetails o)
            {
                return new IapDetails(o.Sku, o.Price, o.Title, o.Description);
            }

            /// <summary>
            /// Sku here is the IAPSKU member name, so the id passes through unchanged.
            /// </summary>
            public static explicit operator IapDetails(global::IAP.SkuDetails o)
            {
                
                return new IapDetails(o.Sku, o.Price, o.Title, o.Description);
            }
        }

        /// <summary>
        /// Real StoreSku.
        /// </summary>
        public string RealStoreSku;

        /// <summary>
        /// If is purchased.
        /// </summary>
        public bool IsPurchased;

        /// <summary>
        /// The details of iap.
        /// </summary>
        public IapDetails Details;

        /// <summary>
        /// If the iap is purchased.
        /// property get & set
        /// only return true if item is NonConsumable and is purchased.
        /// </summary>
        public bool IsOwned
        {
            // The key is "IAP_" plus the enum member name, so renaming an IAPSKU member loses its
            // stored ownership. Consumables read false even if a 1 is stored.
            get { return UnityEngine.PlayerPrefs.GetInt("IAP_" + Sku, 0) == 1 && NonConsumable; }
            set
            {
                // Consumables always store 0, so setting true on them clears the flag.
                UnityEngine.PlayerPrefs.SetInt("IAP_" + Sku, NonConsumable && value ? 1 : 0);
            }
        }

        /// <summary>
        /// Copying constructor.
        /// </summary>
        /// <param name="iap">Item to copy.</param>
        public IAPInfo(IAPBase iap)
        {
            // Copies only the IAPBase fields. RealStoreSku, IsPurchased and Details keep their
            // defaults.
            SKU = iap.SKU;
            NonConsumable = iap.NonConsumable;
            Subscription = iap.Subscription;
            SpriteName = iap.SpriteName;
            Invisible = iap.Invisible;
        }
    }

    [System.Serializable]
    public class IAPBase
    {
        /// <summary>
        /// The id to be used in the app.
        /// Considered to be unique.
        /// May differ from the actual storeSKU in the IAPObject.
        /// </summary>
        public IAPSKU SKU;

        /// <summary>
        /// This item can only be bought once.
        /// false: Consumable.
        /// true : NonConsumable.
        /// </summary>
        public bool NonConsumable;

        /// <summary>
        /// Subscription.
        /// </summary>
        public bool Subscription;

        /// <summary>
        /// Just something we can use to initialize icons in the setup.
        /// </summary>
        public string SpriteName;

        /// <summary>
        /// Defines a hidden product not to be displayed/listed to the user but still available.
        /// </summary>
        public bool Invisible;

        /// <summary>
        /// IAPSKU.ToString()
        /// property getter.
        /// </summary>
        public string Sku
        {
            // This string is the key for PlayerPrefs ownership and for matching items by Sku.
            get { return SKU.ToString(); }
        }
    }
}
