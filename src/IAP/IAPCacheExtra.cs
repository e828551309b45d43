using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace IAP
{
    public class IAPCacheExtra : MonoBehaviour
    {
        public IAPStore[] Stores;
        public List<SkuDetails> iapCacheExtra;

        private static IAPCacheExtra instance;

        private void Awake()
        {
            if (!instance)
            {
                // check the store setting
                if (0 == Stores.Length || Stores.IsUndefined())
                {
                    DEBUG.LogErrorWithTag("IAP", "[IAPCacheExtra] Undefined Store!");
                    Destroy(this);
                    return;
                }

                // A cache for another store removes itself without claiming the slot, so a
                // matching one loaded later can still register.
                if (!Stores.IsValid())
                {
                    // not the current store, make sure it's being
                    // destroyed.
                    Destroy(this);
                    return;
                }

                // can't find one, then use me!
                DontDestroyOnLoad(this);
                instance = this;
            }
            else
            {
                // oops, destroy me!
                Destroy(this);
            }
        }

        /// <summary>
        /// Get all available (store specific) SKUs available in this build.
        /// </summary>
        public static List<SkuDetails> GetAllAvailableSkus()
        {
            // With no matching instance, a new empty list is returned on each call.
            return instance ? instance.iapCacheExtra : new List<SkuDetails>();
        }
    }
}
