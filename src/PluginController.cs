/*
 * Gives game code one persistent object, reached through Instance, for showing ads, redeeming
 * codes, using social features and logging analytics. Awake keeps the first instance across scene
 * loads and turns on the international and Google Play object groups. Ad calls go to three
 * assignable IAdsManager fields and do nothing while a field is unassigned. Social calls go to
 * SocialController.Instance, redeem calls go to BatchManager and event logging goes to
 * FlurryManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PluginController : MonoBehaviour {

	public GameObject INTLGroup;
	public GameObject ChinaGroup;
	
	public GameObject GooglePlayGroup;
	public GameObject AmazonGroup;
	public GameObject IOSGroup_INTL;

	public IAdsManager BannerAdsManager;
	public IAdsManager InterstitialAdsManager;
	public IAdsManager VideoAdsManager;

	public static string AnalyticsProfile = "AnalyticsData";

	private static PluginController mInstance = null;

	public static PluginController Instance
	{
		get
		{
			return mInstance;
		}
	}

	public static int extraCoins = 0;
	public static int extraDiamonds = 0;

	/// <summary>
	/// The table is static, so it outlives instances. Keys 0 to 6 map to spend bracket labels; for
	/// example, key 2 gives "11-15".
	/// </summary>
	public static Dictionary<int, string> PaymentRange = new Dictionary<int, string>();

	// Use this for initialization
	void Start () {
		// Dictionary.Add throws on an existing key, so the table is filled only while empty.
		// Without this check, a second Start, such as one from a later copy, would throw.
		if(PaymentRange.Count <= 0)
		{
			PaymentRange.Add(0, "0-5");
			PaymentRange.Add(1, "6-10");
			PaymentRange.Add(2, "11-15");
			PaymentRange.Add(3, "16-20");
			PaymentRange.Add(4, "21-25");
			PaymentRange.Add(5, "26-30");
			PaymentRange.Add(6, "30+");
			
		}
	}

	void Awake()
	{
		// The first instance becomes the singleton and survives scene loads, and later copies are
		// destroyed. SetPlatform below still runs on every instance, including a copy that is
		// being destroyed.
		if (mInstance == null) 
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy (gameObject);
		}
		SetPlatform ();
	}
	
	/// <summary>
	/// Turns on the international and Google Play groups and turns off the China, Amazon and iOS
	/// groups. The choice is fixed, with no condition.
	/// </summary>
	public void SetPlatform()
	{
		DEBUG.LogInfoWithTag("Admob", "set platform");
		INTLGroup.SetActive(true);
		ChinaGroup.SetActive(false);

		DEBUG.LogInfoWithTag("Admob", "set google active");
		GooglePlayGroup.SetActive (true);
		AmazonGroup.SetActive (false);
		
		IOSGroup_INTL.SetActive (false);
	}
	
	
	public void ShowBanner()
	{
		if (BannerAdsManager != null) 
		{
			BannerAdsManager.ShowBanner ();		
		}
	}
	
	public void HideBanner()
	{
		if (BannerAdsManager != null) 
		{
			BannerAdsManager.HideBanner();		
		}
	}
	
	public void ShowInterstitial(bool IsLauch)
	{
		DEBUG.Log("Show interstitial");
		if (InterstitialAdsManager != null) 
		{
			InterstitialAdsManager.ShowInterstitial(IsLauch);
		}
	}

    public void ShowMoreGames()
    {
        DEBUG.Log("Show More Games");
        if (InterstitialAdsManager != null)
        {
            InterstitialAdsManager.ShowMoreGames();
        }
    }
    
	
	/// <summary>
	/// Returns false when no video manager is assigned; otherwise it passes through the manager's
	/// result.
	/// </summary>
	public bool ShowRewardVideo(int type)
	{
		if (VideoAdsManager != null) 
		{
			return VideoAdsManager.ShowRewardVideo (type);
		}
		return false;
	}

	public void ShowOfferWall()
	{
		if (VideoAdsManager != null) 
		{
			VideoAdsManager.ShowOfferWall ();
		}
	}

	public void RedeemAutomaticOffer()
	{
		BatchManager.RedeemAutomaticOffer ();
	}

	public bool RedeemCode(string code, Batch.RedeemCodeSuccessHandler onRedeemCodeSuccess, Batch.RedeemCodeFailedHandler onRedeemCodeFailed)
	{
		return BatchManager.RedeemCode (code, onRedeemCodeSuccess, onRedeemCodeFailed);
	}

    public InputField CodeField;
    /// <summary>
    /// Reads the code from the assigned input field and skips null or empty text. Both handlers
    /// only log, and the bool returned by RedeemCode is discarded.
    /// </summary>
    public void StartRedeem()
    {
        string code = CodeField.text;
        if(!String.IsNullOrEmpty(code))
        {
            string redeemCode = code;
            Batch.RedeemCodeSuccessHandler onRedeemSuccess = delegate(string p_code, Batch.Offer offer)
            { 
                DEBUG.LogWithTag("Batch", "Redeem code success in shop: " + p_code);
            };
            
            Batch.RedeemCodeFailedHandler onRedeemFailed = delegate(string p_code, Batch.FailReason reason, Batch.CodeErrorInfo infos)
            { 
                DEBUG.LogErrorWithTag("Batch", "Redeem code failed in shop: " + reason);
            };
            
            RedeemCode(redeemCode, onRedeemSuccess, onRedeemFailed);
        }
    }

	#region Social interface
	public void ShowLeaderboardUI()
	{
		SocialController.Instance.ShowLeaderBoardUI ();
	}
	
	public void ShowAchievementUI()
	{
		SocialController.Instance.ShowAchievementUI ();
	}
	
	public void ReportLeaderBoardScores(string id, long value)
	{
		SocialController.Instance.ReportLeaderBoardScores (id, value);
	}
	
	public void ReportAchievementCompleted(string id)
	{
		SocialController.Instance.ReportAchievementCompleted (id);
	}
	#endregion

	#region  Analytics interface
	//事件记录
	public void logEvent(string eventName)
	{
		FlurryManager.logEvent (eventName);
	}
	public void logEventWithEventLabel(string eventName, string eventLabel)
	{
		FlurryManager.logEventWithEventLabel (eventName, eventLabel);
	}
	public void logEventWithSingleParam(string eventName, string eventLabel, string key, string value)
	{
		FlurryManager.logEventWithSingleParam (eventName, eventLabel, key, value);
	}
	public void logEventWithMultiParam(string eventName, string eventLabel, Dictionary<string, object> parameters)
	{
		FlurryManager.logEventWithMultiParam (eventName, eventLabel, parameters);
	}
	
	/// <summary>
	/// Sends one fixed event to check that analytics logging reaches FlurryManager.
	/// </summary>
	public void TestFlurry()
	{
		
		logEvent("TestUnityPlugin");
	}
	#endregion
}
