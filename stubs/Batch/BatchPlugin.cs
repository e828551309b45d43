// Stand-in for the Batch SDK's Unity plugin (Batch), own code written from BatchManager: the plugin component,
// its Unlock module and the offer types. Nothing is redeemed or restored unless a test sets it through the
// static hooks BatchPlugin.TestOffers / TestRestoredFeatures / TestAutomaticOffer.
// The delegates and enums are the SDK's own files beside this one (BatchDelegates.cs, BatchEnums.cs).
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
    public class Config
    {
        public string AndroidAPIKey;
    }

    public class Feature
    {
        public string Reference;
        public override string ToString() { return "Feature " + Reference; }
    }

    public class Resource
    {
        public string Reference;
        public int Quantity;
    }

    public class Offer
    {
        public string Reference;
        public List<Feature> Features = new List<Feature>();
        public List<Resource> Resources = new List<Resource>();
        public Dictionary<string, string> AdditionalParameters = new Dictionary<string, string>();
    }

    public class CodeErrorInfo
    {
        public CodeErrorInfoType Type;
    }

    /// <summary>Answers arrive on the plugin's next Update, as the SDK's callbacks would.</summary>
    public class UnlockModule
    {
        internal readonly Queue<System.Action> Pending = new Queue<System.Action>();

        public event RedeemAutomaticOfferHandler RedeemAutomaticOffer;
        public event RedeemURLCodeFoundHandler RedeemURLCodeFound;
        public event RedeemURLSuccessHandler RedeemURLSuccess;
        public event RedeemURLFailedHandler RedeemURLFailed;
        public event RedeemCodeSuccessHandler RedeemCodeSuccess;
        public event RedeemCodeFailedHandler RedeemCodeFailed;
        public event RestoreSuccessHandler RestoreSuccess;
        public event RestoreFailedHandler RestoreFailed;

        /// <summary>Succeeds only for a code in BatchPlugin.TestOffers; otherwise fails with INVALID_CODE / UNKNOWN_CODE.</summary>
        public void RedeemCode(string code)
        {
            Offer offer;
            if (code != null && BatchPlugin.TestOffers.TryGetValue(code, out offer))
                Pending.Enqueue(() => { if (RedeemCodeSuccess != null) RedeemCodeSuccess(code, offer); });
            else
                Pending.Enqueue(() => { if (RedeemCodeFailed != null) RedeemCodeFailed(code, FailReason.INVALID_CODE, new CodeErrorInfo { Type = CodeErrorInfoType.UNKNOWN_CODE }); });
        }

        /// <summary>Succeeds with BatchPlugin.TestRestoredFeatures when a test set it; otherwise fails with NETWORK_ERROR.</summary>
        public void Restore()
        {
            var features = BatchPlugin.TestRestoredFeatures;
            if (features != null)
                Pending.Enqueue(() => { if (RestoreSuccess != null) RestoreSuccess(new List<Feature>(features)); });
            else
                Pending.Enqueue(() => { if (RestoreFailed != null) RestoreFailed(FailReason.NETWORK_ERROR); });
        }

        internal void OfferAutomatically(Offer offer)
        {
            Pending.Enqueue(() => { if (RedeemAutomaticOffer != null) RedeemAutomaticOffer(offer); });
        }
    }

    public class BatchPlugin : MonoBehaviour
    {
        /// <summary>Test hook: codes that redeem, with their offers.</summary>
        public static readonly Dictionary<string, Offer> TestOffers = new Dictionary<string, Offer>();
        /// <summary>Test hook: when not null, Restore succeeds with these features.</summary>
        public static List<Feature> TestRestoredFeatures;
        /// <summary>Test hook: when not null, this offer is redeemed automatically after StartPlugin.</summary>
        public static Offer TestAutomaticOffer;

        public readonly UnlockModule Unlock = new UnlockModule();

        public bool IsRunningInDevMode { get { return false; } }

        public void StartPlugin(Config config)
        {
            if (TestAutomaticOffer != null) Unlock.OfferAutomatically(TestAutomaticOffer);
        }

        void Update()
        {
            while (Unlock.Pending.Count > 0) Unlock.Pending.Dequeue()();
        }
    }
}
