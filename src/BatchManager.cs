/*
 * Connects the Batch unlock plugin to the game's rewards and popups through one BatchManager that
 * persists across scenes. Awake keeps the first instance and adds the plugin component. Start
 * subscribes to the plugin's unlock events, starts the plugin and then runs a one-time restore.
 * Redeem and restore requests each store a pair of one-shot callbacks and set a busy flag, and the
 * matching plugin event calls the stored callback, clears it and resets the flag. Rewards from
 * offers and restores pass through checkFeaturesAndResources, which applies them to GameManager
 * and returns localized lines for a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Batch;
using belranex.UI;
using System.Text;

public class BatchManager : MonoBehaviour {
	public const string Tag = "Batch";
	//-----------------------------------------------------------

	#region Set it before upload

	public string ios_key;
	public string android_key;
	public string dev_ios_key;
	public string dev_android_key;

	#endregion

	//-----------------------------------------------------------
	private bool isRedeeming = false;
	private bool isRestoring = false;
	private RedeemCodeSuccessHandler _OnRedeemCodeSuccessHandler;
	private RedeemCodeFailedHandler _OnRedeemCodeFailedHandler;
	private RestoreSuccessHandler _OnRestoreSuccessHandler;
	private RestoreFailedHandler _OnRestoreFailedHandler;

	/// <summary>
	/// First instance to reach Awake; the static RedeemCode and RedeemAutomaticOffer calls go
	/// through it.
	/// </summary>
	private static BatchManager instance;
	private BatchPlugin BatchPlugin;

	private void Awake()
	{
		// A later copy removes only this component, not its GameObject, and returns before
		// AddComponent, so it never gets a plugin of its own.
		if(!instance)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(this);
			return;
		}

		BatchPlugin = this.gameObject.AddComponent<BatchPlugin>();
	}

	private void Start()
	{
		Initialize();
		AutoRestore();
	}

	/// <summary>
	/// Handlers are attached before StartPlugin, so events the plugin raises while starting already
	/// reach this class. The Config passed in carries only android_key.
	/// </summary>
	private void Initialize()
	{
		BatchPlugin.Unlock.RedeemAutomaticOffer += OnRedeemAutomaticOffer;
		BatchPlugin.Unlock.RedeemURLCodeFound += OnRedeemURLCodeFound;
		BatchPlugin.Unlock.RedeemURLSuccess += OnRedeemURLSuccess;
		BatchPlugin.Unlock.RedeemURLFailed += OnRedeemURLFailed;
		BatchPlugin.Unlock.RedeemCodeSuccess += OnRedeemCodeSuccess;
		BatchPlugin.Unlock.RedeemCodeFailed += OnRedeemCodeFailed;
		BatchPlugin.Unlock.RestoreSuccess += OnRestoreSuccess;
		BatchPlugin.Unlock.RestoreFailed += OnRestoreFailed;

		var setting = new Config();
		setting.AndroidAPIKey = android_key;
		BatchPlugin.StartPlugin(setting);


		DEBUG.LogInfoWithTag(Tag, string.Format("IsRunningInDevMode: {0}", BatchPlugin.IsRunningInDevMode));
	}

	private string encoding(string s){
		string wit="";
		char[] array=s.ToCharArray();
		for(int i=0;i<array.Length;i++)
		{
			array[i] =Convert.ToChar(array[i]-1);
			wit = wit + array[i];
		}
		return wit;
	}
	private string decoding(string s){
		string wit="";
		char[] array=s.ToCharArray();
		for(int i=0;i<array.Length;i++)
		{
			array[i] =Convert.ToChar(array[i]+1);
			wit = wit + array[i];
		}
		return wit;
	}

	//------------------    redeem automatic offers    ------------------
	private void OnRedeemAutomaticOffer(Offer offer)
	{
		DEBUG.LogWithTag(Tag, string.Format("Automatic offer: {0}", offer.Reference));

		var message = GenerateMessage(offer);
		if(!string.IsNullOrEmpty(message))
		{
			UIPopup.ShowMessage(message, null, null);
		}
	}

	private void doRedeemAutomaticOffer()
	{

	}

	public static void RedeemAutomaticOffer()
	{
		if(instance)
		{
			instance.doRedeemAutomaticOffer();
		}
	}
	//-------------------------------------------------------------

	private void OnRedeemURLCodeFound(string code)
	{
	}

	/// <summary>
	/// OnRedeemAutomaticOffer turns its offer into a popup only when GenerateMessage returns a
	/// non-empty message.
	/// </summary>
	private void OnRedeemURLSuccess(string code, Offer offer)
	{
	}

	private void OnRedeemURLFailed(string code, FailReason reason, CodeErrorInfo infos) 
	{
	}

	//------------------    redeem custom code    ------------------	

	private void OnRedeemCodeSuccess(string code, Offer offer) 
	{
		Handheld.StopActivityIndicator();
		if (_OnRedeemCodeSuccessHandler != null)
		{
			_OnRedeemCodeSuccessHandler(code, offer);
			_OnRedeemCodeSuccessHandler = null;
		}

		isRedeeming = false;
	}

	private void OnRedeemCodeFailed(string code, FailReason reason, CodeErrorInfo infos) 
	{
		Handheld.StopActivityIndicator();
		if (_OnRedeemCodeFailedHandler != null)
		{
			_OnRedeemCodeFailedHandler(code, reason, infos);
			_OnRedeemCodeFailedHandler = null;
		}

		isRedeeming = false;
	}

	/// <summary>
	/// At most one redeem is in flight: the flag set here is cleared only by OnRedeemCodeSuccess or
	/// OnRedeemCodeFailed. A second call before then returns false and leaves the first call's
	/// callbacks in place.
	/// </summary>
	private bool doRedeemCode(string code, RedeemCodeSuccessHandler onRedeemCodeSuccess, RedeemCodeFailedHandler onRedeemCodeFailed)
	{
		if(!isRedeeming)
		{
			isRedeeming = true;
		}
		else
		{
			return false;
		}

		DEBUG.LogWithTag(Tag, string.Format("[RedeemCode][{0}]", code));

		Handheld.StartActivityIndicator();

		_OnRedeemCodeSuccessHandler = onRedeemCodeSuccess;
		_OnRedeemCodeFailedHandler = onRedeemCodeFailed;

		BatchPlugin.Unlock.RedeemCode(code);

		return true;
	}

	public static bool RedeemCode(string code, RedeemCodeSuccessHandler onRedeemCodeSuccess, RedeemCodeFailedHandler onRedeemCodeFailed)
	{
		return instance.doRedeemCode(code, onRedeemCodeSuccess, onRedeemCodeFailed);
	}

	//------------------    restore    ------------------

	private void OnRestoreSuccess(List<Feature> features) 
	{
		if (_OnRestoreSuccessHandler != null)
		{
			_OnRestoreSuccessHandler(features);
			_OnRestoreSuccessHandler = null;
		}

		isRestoring = false;
	}

	private void OnRestoreFailed(FailReason reason) 
	{
		if (_OnRestoreFailedHandler != null)
		{
			_OnRestoreFailedHandler(reason);
			_OnRestoreFailedHandler = null;
		}

		isRestoring = false;
	}

	/// <summary>
	/// frictionless only changes which line is logged, because Restore is called the same way in
	/// both cases. A call made while another restore is pending returns false.
	/// </summary>
	private bool doRestore(bool frictionless, RestoreSuccessHandler onRestoreSuccess, RestoreFailedHandler onRestoreFailed)
	{
		if(!isRestoring)
		{
			isRestoring = true;
		}
		else
		{
			return false;
		}

		if(frictionless)
		{
			DEBUG.LogWithTag(Tag, string.Format("[Restore][frictionless]"));
		}
		else
		{
			DEBUG.LogWithTag(Tag, string.Format("[Restore]"));
		}

		_OnRestoreSuccessHandler = onRestoreSuccess;
		_OnRestoreFailedHandler = onRestoreFailed;
		BatchPlugin.Unlock.Restore();

		return true;
	}


	//-------------------------------------------------------
	//      個別的Custom Code
	//-------------------------------------------------------

	private void AutoRestore()
	{
		// Passes null resources, so only features are applied, such as the remove-ads flag. An
		// empty list adds nothing.
		System.Action<List<Feature>> onAutoRestore = (List<Feature> features) =>
		{
			DEBUG.LogWithTag(Tag, string.Format("Auto restore {0}", checkFeaturesAndResources(features, null)));
		};

		// The key stays 0 until a restore succeeds, so a failed restore is tried again on the next
		// Start. After a success it is 1 and no restore is requested.
		var isUpdateAutoRestore = PlayerPrefs.GetInt("TBAAutoRestore", 0);
		if(isUpdateAutoRestore == 0)
		{
			doRestore(true, (List<Feature> features) =>
			{
				DEBUG.LogWithTag(Tag, string.Format("[AutoRestore] Success: {0}", features.Count)); 
				onAutoRestore(features);

				PlayerPrefs.SetInt("TBAAutoRestore", 1);
			},
			(FailReason reason) =>
			{
				DEBUG.LogWithTag(Tag, string.Format("[AutoRestore] Failed: {0}", reason));
				onAutoRestore(new List<Feature>());
			});
		}
		else
		{
			DEBUG.LogWithTag(Tag, string.Format("[AutoRestore] Already auto restored."));

			onAutoRestore(new List<Feature>());
		}
	}

	private static System.Action<List<Feature>> zx;

	/// <summary>
	/// Only known references change game state, and each one adds a line to the result. For
	/// example, a GEMS resource with Quantity 50 calls PlusOrMinusPlayerDiamond(50) and adds the
	/// "lb-diamonds" line formatted with 50. Unknown references are skipped, so a grant with none
	/// of them returns an empty string.
	/// </summary>
	private static string checkFeaturesAndResources(List<Feature> features, List<Resource> resources, Dictionary<string, string> additionalParameters = null)
	{
		var sb = new StringBuilder();
		if(features != null)
		{
			
			features.ForEach(delegate(Feature feature) {
				DEBUG.LogWithTag(Tag, "feature reference is:"+feature.Reference);
				if( feature.Reference == "REMOVEADS")
				{
					DEBUG.LogWithTag(Tag, "remove ads when at batchManager:"+ feature.ToString());
					// The flag is set only when it is false. The "lb-ad-free" line is still added
					// on every REMOVEADS feature, even when ads were already removed.
					if (!GameManager.RemoveAds) {
						GameManager.RemoveAds= true;
					}

					sb.AppendLine(Localization.Get("lb-ad-free"));
				
				}
			});
		}

		if(resources != null)
		{
			resources.ForEach(delegate(Resource resource) {
				if (resource.Reference == "GEMS") {
					GameManager.PlusOrMinusPlayerDiamond(resource.Quantity);

					sb.AppendLine(Localization.Format("lb-diamonds", resource.Quantity));

					DEBUG.LogWithTag(Tag, "resource reference is:"+ resource.Reference+", amount is:"+resource.Quantity);

				} else if(resource.Reference == "COINS"){
					GameManager.PlusOrMinusPlayerCash(resource.Quantity);
					sb.AppendLine(Localization.Format("lb-coins", resource.Quantity));

					DEBUG.LogWithTag(Tag, "resource reference is:"+ resource.Reference+", amount is:"+resource.Quantity);
				}
			});
		}

		if(additionalParameters != null)
		{
			foreach(var param in additionalParameters)
			{
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Returns null when checkFeaturesAndResources produced no text, meaning the offer had no
	/// recognized reward. Otherwise the reward lines are wrapped in a congratulation title and the
	/// "msg-UnlockSuccess" format.
	/// </summary>
	public static string GenerateMessage(Offer offer)
	{
		var message = checkFeaturesAndResources(offer.Features, offer.Resources, offer.AdditionalParameters);
		if(!string.IsNullOrEmpty(message))
		{
			var sb = new StringBuilder();

			sb.AppendLine(Localization.Get("title-congrats"));
			sb.AppendLine(string.Empty);
			sb.AppendLine(Localization.Format("msg-UnlockSuccess", message));

			// The comparison is made on the lowercased reference, so any casing of "appgratis" in
			// it adds the extra thanks line.
			if(offer.Reference.ToLower().Contains("appgratis"))
			{
				sb.AppendLine(Localization.Get("msg-ThankAppGratis"));
			}

			return sb.ToString();
		}

		return null;
	}
}
