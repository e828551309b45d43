/*
 * Runs a daily login-reward panel whose streak count, last claim time and highlighted slot persist
 * through xDataPrefs, with every day check made against NetworkTime. Awake and OnLocalize fill
 * each slot's labels from rewards, and RefreshDays paints the highlight and claimed marks. Update
 * calls RefreshNewToday every frame, which advances or breaks the streak once per new day.
 * OnReceive, called directly or through VIP after a purchase, grants the current day's reward once
 * a network time has been fetched.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using DG.Tweening;

public class DailyRewards : MonoBehaviour
{
	private const string Index = "DailyRewards";
    public AudioClip buttonAC;
    public AudioClip nullAC;
	public GameObject btnReceive;
	public GameObject btnVIP;
	public UILabel labRemainTime;
	public Transform days;
	/// <summary>
	/// One entry per day slot, in order; days past the end of the list keep granting the last
	/// entry.
	/// </summary>
	public List<DailyReward> rewards;
	[Serializable]
	public class DailyReward
	{
		public int Coin;
		public int Diamond;
		public int Revive;
		public int Decelerate;
		public int Variable;
	}
	/// <summary>
	/// Set while a claim waits on NetworkTime.Run so repeated taps cannot grant the reward twice;
	/// it is cleared in the callback whether or not a time arrived.
	/// </summary>
	private bool doing;

	static private DateTime ReceiveTime
	{
		get { return xDataPrefs.Get<DateTime>(Index, "ReceiveTime"); }
		set { xDataPrefs.Set(Index, "ReceiveTime", value); }
	}

	private int ReceiveDays
	{
		get { return xDataPrefs.Get<int>(Index, "ReceiveDays"); }
		// Clamped to 0..8; RefreshNewToday relies on the ceiling of 8 to hold a finished streak on
		// its last slot.
		set { xDataPrefs.Set(Index, "ReceiveDays", Mathf.Clamp(value, 0, 8)); }
	}

	static private DateTime TodayTime
	{
		get { return xDataPrefs.Get<DateTime>(Index, "TodayTime"); }
		set { xDataPrefs.Set(Index, "TodayTime", value); }
	}

	private int TodayCount
	{
		get { return xDataPrefs.Get<int>(Index, "TodayCount"); }
		set { xDataPrefs.Set(Index, "TodayCount", Mathf.Clamp(value, 0, 8)); }
	}

	static public bool IsNewDay
	{
		get { return NetworkTime.IsNewDay(ReceiveTime); }
	}

	static private bool IsNewToday
	{
		// True only when both the last claim and the last streak update fall before the current
		// network day, so the streak advances at most once per day.
		get { return IsNewDay && NetworkTime.IsNewDay(TodayTime); }
	}

	private string Today
	{
		get { return FormatName(TodayCount); }
	}

	private void Awake()
	{
		InitDays();
	}

	private void OnEnable()
	{
		RefreshDays();
	}

	private void OnLocalize()
	{
		InitDays();
	}

	private void InitDays()
	{
		for (var i = 0; i < rewards.Count; ++i)
		{
			var name = FormatName(i + 1);
			var obj = days.FindChild(name);
			obj.FindChild("lbDay").GetComponent<UILabel>().text = Localization.Format("lb-daily-day", name);
			obj.FindChild("lbCoin").GetComponent<UILabel>().text = rewards[i].Coin.ToString();
			var lbDiamond = obj.FindChild("lbDiamond").gameObject;
			var lbItem = obj.FindChild("lbItem").gameObject;
			lbDiamond.SetActive(false);
			lbItem.SetActive(false);
			// A diamond reward hides the item label; otherwise the checks below run in order, so
			// if several item counts are positive the last one sets the text and sprite.
			if (rewards[i].Diamond > 0)
			{
				lbDiamond.GetComponent<UILabel>().text = rewards[i].Diamond.ToString();
				lbDiamond.SetActive(true);
			}
			else
			{
				var spReward = obj.FindChild("spReward").GetComponent<UISprite>();
				if (rewards[i].Revive > 0)
				{
					lbItem.GetComponent<UILabel>().text = string.Format("{0} x{1}", Localization.Get("lb-Revive"), rewards[i].Revive);
					spReward.spriteName = "mrjl_revive";
				}
				if (rewards[i].Decelerate > 0)
				{
					lbItem.GetComponent<UILabel>().text = string.Format("{0} x{1}", Localization.Get("lb-Decelerate"), rewards[i].Decelerate);
					spReward.spriteName = "mrjl_decelerate";
				}
				if (rewards[i].Variable > 0)
				{
					lbItem.GetComponent<UILabel>().text = string.Format("{0} x{1}", Localization.Get(string.Format("lb-{0}", GameManager.Variable)), rewards[i].Variable);
					spReward.spriteName = string.Format("mrjl_{0}", GameManager.Variable.ToLower());
				}
				lbItem.SetActive(true);
				spReward.MakePixelPerfect();
			}
		}
	}

	private void RefreshDays()
	{
		for (var i = 0; i < rewards.Count; ++i)
		{
			var name = FormatName(i + 1);
			var obj = days.FindChild(name);
			// Highlights the slot whose name matches Today; because FormatName folds high values
			// into the last name, a TodayCount of 8 with eight rewards lights the "7+" slot.
			obj.FindChild("SpriteToday").GetComponent<UISprite>().alpha = name == Today ? 1 : 0;
			var received = obj.FindChild("SpriteReceived").GetComponent<UISprite>();
			received.alpha = i < ReceiveDays ? 1 : 0;
			var sprite = received.transform.FindChild("Sprite").GetComponent<UISprite>();
			sprite.fillAmount = i < ReceiveDays ? 1 : 0;
		}
		this.btnReceive.SetActive(IsNewDay);
        this.btnVIP.SetActive(IsNewDay);
	}

	public void OnReceive()
	{
		if (!doing)
		{
			if (IsNewDay)
			{
                AudioController.Instance.PlayAudioEffect(this.buttonAC);
				doing = true;
				NetworkTime.Run(datetime =>
				{
					if (datetime != null)
					{
						ReceiveTime = (DateTime)datetime;
						ReceiveDays += 1;
						// Picks the reward for the streak day, capped at the last entry: with
						// eight rewards, ReceiveDays 3 gives index 2 and ReceiveDays 8 gives index
						// 7.
						var index = ReceiveDays <= rewards.Count ? ReceiveDays - 1 : rewards.Count - 1;
						GameManager.PlusOrMinusPlayerCash(rewards[index].Coin * GameManager.VIPFactor);
						GameManager.PlusOrMinusPlayerDiamond(rewards[index].Diamond * GameManager.VIPFactor);
						ItemsDataBase.Instance.GetItem("Revive").ItemsStock += rewards[index].Revive * GameManager.VIPFactor;
						ItemsDataBase.Instance.GetItem("Decelerate").ItemsStock += rewards[index].Decelerate * GameManager.VIPFactor;
						ItemsDataBase.Instance.GetItem(GameManager.Variable).ItemsStock += rewards[index].Variable * GameManager.VIPFactor;
						DEBUG.Log(string.Format("Receive at day {0}|{1}", ReceiveDays, ReceiveTime));
						var name = FormatName(ReceiveDays);
						var received = days.FindChild(name).FindChild("SpriteReceived").GetComponent<UISprite>();
						received.alpha = 1;
						var sprite = received.transform.FindChild("Sprite").GetComponent<UISprite>();
						sprite.fillAmount = 0;
						DOTween.To(() => sprite.fillAmount, v => sprite.fillAmount = v, 1, 0.5f).Play();
						btnReceive.SetActive(false);
                        btnVIP.SetActive(false);
					}
					doing = false;
				});
			}
		}
	}

	public void VIP()
    {
        if(GameManager.VIP > 0)
        {
            OnReceive();
        }
        else
        {
            AudioController.Instance.PlayAudioEffect(this.nullAC);
            belranex.UI.UIPopup.ShowAlert(Localization.Format("msg-not-vip", IAP.IAPInitialize.GetIAPInfo(IAPSKU.VIP).Details.Price),
                result =>
                {
                    if (result == belranex.UI.UIPopupResult.OK)
                    {
                        // Purchase returns whether the request started, and only then is the
                        // activity indicator shown; the callback hides it and, on success, sets
                        // VIP and claims after the message closes.
                        if(IAP.IAPInitialize.Purchase(IAPSKU.VIP, (s, b, c, m) =>
                            {
                                belranex.UI.UIPopup.StopActivityIndicator(null);
                                if(b)
                                {
                                    belranex.UI.UIPopup.ShowMessage("msg-purchase-succeed", popupResult =>
                                        {
                                            GameManager.VIP = 1;
                                            OnReceive();
                                        });
                                }
                                else
                                {
                                    belranex.UI.UIPopup.ShowMessage("msg-purchase-failed");
                                }
                            }))
                        {
                            belranex.UI.UIPopup.StartActivityIndicator("msg-purchasing");
                        }
                    }
                });
        }
    }

	private void Update()
	{
		RefreshNewToday();
		if (NetworkTime.UtcNow == null)
		{
			labRemainTime.text = Localization.Get("msg-no-internet-time");
		}
		else
		{
			if (IsNewDay)
			{
				labRemainTime.text = string.Empty;
			}
			else
			{
				labRemainTime.text = Localization.Format("lb-daily-remain-time", RemainTime);
			}
		}
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			NetworkTime.Run(datetime =>
			{
				// Runs after a time fetch on resume so the claim buttons reflect a day that passed
				// while the app was paused.
				this.btnReceive.SetActive(IsNewDay);
                this.btnVIP.SetActive(IsNewDay);
			});
		}
	}

	private void RefreshNewToday()
	{
		if (IsNewToday)
		{
			TodayTime = NetworkTime.UtcNow.Value;
			// A gap of two or more whole days since the last claim breaks the streak: claims and
			// claim time are cleared and today becomes slot 1. A profile that has never claimed,
			// with the default ReceiveTime, also lands here.
			if ((NetworkTime.UtcNow.Value - ReceiveTime).Days >= 2)
			{
				DEBUG.Log(string.Format("Break after day {0}", ReceiveDays));
				ReceiveTime = default(DateTime);
				ReceiveDays = 0;
				TodayCount = 1;
			}
			else
			{
				// Steps a completed streak back from 8 to 7 so the next claim brings it to 8 again
				// and repeats the last reward.
				if (ReceiveDays == 8) ReceiveDays -= 1;
				TodayCount += 1;
			}
			RefreshDays();
		}
	}

	static public string RemainTime
	{
		get
		{
			// Time left until the end of the current network-clock day, e.g. 18:30:00 gives
			// 05:30:00; empty when a claim is already available or no network time is known.
			if(NetworkTime.UtcNow != null) return IsNewDay ? string.Empty : FormatTime(TimeSpan.FromDays(1).Subtract(NetworkTime.UtcNow.Value.TimeOfDay));
			return string.Empty;
		}
	}

	static private string FormatTime(TimeSpan ts)
	{
		var sb = new StringBuilder();
		if (ts.Ticks < 0L) sb.Append('-');
		if (ts.Days != 0)
		{
			sb.Append(Math.Abs(ts.Days));
			sb.Append('.');
		}
		sb.Append(Math.Abs(ts.Hours).ToString("D2"));
		sb.Append(':');
		sb.Append(Math.Abs(ts.Minutes).ToString("D2"));
		sb.Append(':');
		sb.Append(Math.Abs(ts.Seconds).ToString("D2"));
		return sb.ToString();
	}

	private string FormatName(int idx)
	{
		// Slots are named "1", "2" and so on; any index reaching rewards.Count maps to
		// "{Count-1}+", so with eight rewards, indices 8 and up share the name "7+".
		return idx < rewards.Count
			? idx.ToString()
			: string.Format("{0}+", rewards.Count - 1);
	}
}
