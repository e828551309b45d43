using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace IAP
{
    public class IAPCache : MonoBehaviour
    {
        public List<SkuDetails> iapCache;

        private static IAPCache instance;

        private void Awake()
        {
            // The first instance survives scene loads. Later ones remove only their own component,
            // not their GameObject.
            if (!instance)
            {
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
            // With no instance, a new empty list is returned on each call, so anything added to it
            // is lost.
            return instance ? instance.iapCache : new List<SkuDetails>();
        }
    }
}
