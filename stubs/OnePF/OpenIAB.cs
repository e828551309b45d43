// Stand-in for the OpenIAB billing plugin (OnePF), own code written for src/IAP/IAPInitialize.cs: there is no
// store and nobody pays. The inventory lists the products asked for, without prices. A purchase stays pending
// until it is answered: a test's own call OpenIAB.AnswerPending(true) answers it paid; otherwise it is answered
// unpaid, cancelled by the user (code 1), PendingSeconds later (or at once by AnswerPending(false)).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB
    {
        public const int UserCanceled = 1;
        public const float PendingSeconds = 1f;

        class Purchase
        {
            public string Sku;
            public Action<string> Succeeded;
            public Action<string, int, string> Failed;
            public float Deadline;
        }

        static Purchase _pending;
        static OpenIABAnswerer _answerer;
        static readonly List<string> _paid = new List<string>();

        /// <summary>The product of the purchase waiting for its answer, or null.</summary>
        public static string PendingSku { get { return Live() ? _pending.Sku : null; } }

        public static List<SkuDetails> queryInventory(string[] skus)
        {
            return skus.Select(s => new SkuDetails { Sku = s }).ToList();
        }

        /// <summary>Starts a purchase; false while another one waits for its answer.</summary>
        public static bool purchaseProduct(string sku, Action<string> succeeded, Action<string, int, string> failed)
        {
            if (Live()) return false;
            if (_answerer == null)
            {
                var go = new GameObject("OpenIAB");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _answerer = go.AddComponent<OpenIABAnswerer>();
            }
            _pending = new Purchase { Sku = sku, Succeeded = succeeded, Failed = failed, Deadline = Time.realtimeSinceStartup + PendingSeconds };
            return true;
        }

        /// <summary>Test hook: answers the pending purchase, paid or cancelled. False if none is pending.</summary>
        public static bool AnswerPending(bool paid)
        {
            if (!Live()) return false;
            var p = _pending;
            _pending = null;
            if (paid)
            {
                _paid.Add(p.Sku);
                p.Succeeded(p.Sku);
            }
            else
            {
                p.Failed(p.Sku, UserCanceled, "User canceled");
            }
            return true;
        }

        /// <summary>The products paid in this run.</summary>
        public static List<string> restoreTransactions()
        {
            return _paid.Distinct().ToList();
        }

        internal static void Tick()
        {
            if (Live() && Time.realtimeSinceStartup >= _pending.Deadline) AnswerPending(false);
        }

        // A purchase left from before an engine reset (its answerer destroyed) is dropped.
        static bool Live()
        {
            if (_pending != null && _answerer == null) _pending = null;
            return _pending != null;
        }
    }

    public class OpenIABAnswerer : MonoBehaviour
    {
        void Update()
        {
            OpenIAB.Tick();
        }
    }
}
