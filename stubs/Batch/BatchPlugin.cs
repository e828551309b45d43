// Stand-in for the Batch SDK's Unity plugin (Batch), own code written from BatchManager: the plugin component,
// its Unlock module and the offer types. It stands for the Batch service with codes set up: the codes and their
// offers are read from offers.json beside this file (built in); a known code redeems once per player, and a
// restore answers the features of the offers redeemed. The service's record of what was redeemed is the file
// Batch-redeemed.txt in the data folder (GAME_DATA_DIR), one code a line. An automatic offer comes only from a
// test (TestAutomaticOffer). The delegates and enums are the SDK's own files beside this one (BatchDelegates.cs, BatchEnums.cs).
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        static Dictionary<string, Offer> _offers;

        static Dictionary<string, Offer> Offers
        {
            get
            {
                if (_offers != null) return _offers;
                using (var reader = new StreamReader(typeof(UnlockModule).Assembly.GetManifestResourceStream("Batch.offers.json")))
                    return _offers = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Offer>>(reader.ReadToEnd());
            }
        }

        static string RecordFile { get { return Path.Combine(Application.DataDir, "Batch-redeemed.txt"); } }

        static List<string> Redeemed { get { return File.Exists(RecordFile) ? File.ReadAllLines(RecordFile).ToList() : new List<string>(); } }

        /// <summary>A known code not yet redeemed succeeds with its offer, once; otherwise INVALID_CODE.</summary>
        public void RedeemCode(string code)
        {
            Offer offer;
            if (code == null || !Offers.TryGetValue(code, out offer))
                Pending.Enqueue(() => { if (RedeemCodeFailed != null) RedeemCodeFailed(code, FailReason.INVALID_CODE, new CodeErrorInfo { Type = CodeErrorInfoType.UNKNOWN_CODE }); });
            else if (Redeemed.Contains(code))
                Pending.Enqueue(() => { if (RedeemCodeFailed != null) RedeemCodeFailed(code, FailReason.INVALID_CODE, new CodeErrorInfo { Type = CodeErrorInfoType.ALREADY_CONSUMED }); });
            else
            {
                File.AppendAllLines(RecordFile, new[] { code });
                Pending.Enqueue(() => { if (RedeemCodeSuccess != null) RedeemCodeSuccess(code, offer); });
            }
        }

        /// <summary>Succeeds with the features of the offers redeemed so far.</summary>
        public void Restore()
        {
            var features = Redeemed.SelectMany(code => Offers[code].Features).ToList();
            Pending.Enqueue(() => { if (RestoreSuccess != null) RestoreSuccess(features); });
        }

        internal void OfferAutomatically(Offer offer)
        {
            Pending.Enqueue(() => { if (RedeemAutomaticOffer != null) RedeemAutomaticOffer(offer); });
        }
    }

    public class BatchPlugin : MonoBehaviour
    {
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
