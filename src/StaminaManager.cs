/*
 * Tracks stamina up to 10, regaining one point per 1200 seconds counted from a stored recovery
 * start time. Both values are saved to xDataPrefs under UserDocument whenever their setters change
 * them. Awake loads them from server data when present, or from prefs otherwise, then credits time
 * passed while the app was away. Update adds points as each interval ends, and UseStamina spends
 * them. ShowPurchaseStamina offers a refill for diamonds or, without enough diamonds, through an
 * in-app purchase.
 */
using System;
using IAP;
using belranex.UI;
using UnityEngine;

public class StaminaManager : MonoBehaviour
{
	public const int MAX_STAMINA = 10;
	public const int STAMINE_RECOVERY_TIME_IN_SECONDS = 1200;
	public const int STAMINE_DIAMOND_PRICE = 200;

	public delegate void OnStaminaChange(int before, int after);
	private static OnStaminaChange on_stamina_change;

	public static event OnStaminaChange OnStaminaChangeEvent 
	{	
		add { on_stamina_change += value; }
		remove { on_stamina_change -= value; }
	}

	/// <summary>
	/// Starts full; Awake overwrites the field directly, which skips saving, the recovery start and
	/// the change event.
	/// </summary>
	private int stamina = MAX_STAMINA;			

	// отправлять ли в бэкграунде уведомление о том, что жизнь восстановилась
	private bool isSendNotification;

	// время когда начинается восстановление stamina, сейчас не факт что используется время с сервера
	private DateTime staminaStartingRecoveryTime;

	public static StaminaManager Instance
	{
		get { return Singleton<StaminaManager>.Instance; }
	}
	public int Stamina
	{
		get { return stamina; }
		// Acts only on a real change: it saves the value, starts the clock if stamina just left
		// full, then notifies listeners. Example: going from 10 to 9 starts the clock at now,
		// while going from 9 to 8 keeps the running clock.
		private set
		{
			if(stamina != value)
			{
				
				var stamina_old = stamina;
				stamina = value;

				xDataPrefs.Set("UserDocument", 
				               "Stamina", stamina);
				
				if(stamina_old == MAX_STAMINA && stamina < MAX_STAMINA)
				{
					StartNewRecoverying();
				}

				if(on_stamina_change != null)
				{
					on_stamina_change(stamina_old, stamina);
				}

			}
		}
	}




	/// <summary>
	/// Pausing runs the notification step; resuming clears its flag and reruns Awake, so stamina is
	/// reloaded and background time is credited.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			sendStamimaRecoverNotification();
		}
		else
		{
			isSendNotification = false;
			Awake();
		}
	}

	public void OnApplicationQuit()
	{
		sendStamimaRecoverNotification();
	}


	private void sendStamimaRecoverNotification()
	{
		if(!isSendNotification)
		{
			if(Stamina >= MAX_STAMINA)
			{
				return;
			}
		
			// The time until full is what remains of the current point plus one interval for each
			// further missing point. Example: stamina 7 with 300 seconds left gives 300 + 2 × 1200
			// = 2700 seconds from local now.
			var endRecoverTime = DateTime.Now.AddSeconds(SecondsLeft + Mathf.Clamp(MAX_STAMINA - Stamina - 1, 0, MAX_STAMINA) * STAMINE_RECOVERY_TIME_IN_SECONDS);
			isSendNotification = true;
		}
		
	}

	// платные действия потребляют stamina
	public bool UseStamina(int cost)
	{
		// Returns false and leaves stamina unchanged when it is below cost.
		if (Stamina >= cost)
		{
			Stamina -= cost;
			return true;
		}
		return false;
	}

	public DateTime StaminaStartingRecoveryTime
	{
		get { return staminaStartingRecoveryTime; }
		set
		{
			if(staminaStartingRecoveryTime != value)
			{
				staminaStartingRecoveryTime = value;
				
				xDataPrefs.Set("UserDocument", 
				               "StaminaStartRecoveryTime", staminaStartingRecoveryTime.Ticks);
			}
		}
	}


	void Awake ()
	{
		if (ServerData.generalInstance != null)
		{
			stamina = ServerData.generalInstance.actions;

			if (Stamina < MAX_STAMINA)
			{
				// время на сервере обновления действий игрока
				var startTime = ServerData.generalInstance.apRecoverTimePoint;
				StaminaStartingRecoveryTime = new DateTime(startTime);

				WaitUntilNetworkTime();
			}
		}
		// time, stamima, действия игрока в офлайн варианте храним на клиенте, пока сервер сам не разберется с этим
		else
		{
			// Missing keys default to full stamina and tick 0, so the catch-up runs only when a
			// saved value is below full.
			stamina = xDataPrefs.Get<int>("UserDocument", "Stamina", MAX_STAMINA);

            if (Stamina < MAX_STAMINA )
			{
				var startTime = xDataPrefs.Get<long>("UserDocument", "StaminaStartRecoveryTime", 0);
				StaminaStartingRecoveryTime = new DateTime(startTime);

				WaitUntilNetworkTime();
			}
		}
	}
        
    


    // между завершением и новым запуском приложения, прошло много времени,
    // это нужно учесть и увеличить stamima на величину пропущенного времени
    private void WaitUntilNetworkTime()
    {
          // Example: a start 3000 seconds ago with stamina 5 adds 3000 / 1200 = 2 points to reach
          // 7. The remaining 600 seconds move the start to now minus 600, leaving 600 seconds on
          // the current point. If the clamp reaches 10, the start is left as it was.
          var ts = DateTime.UtcNow - StaminaStartingRecoveryTime;
        
        // преобразование diff в полные секунды
        var totalSeconds = ts.TotalSeconds;

        // получить кол-во полных восстановленных stamin
        Stamina = Mathf.Clamp(Stamina + (int)(totalSeconds/STAMINE_RECOVERY_TIME_IN_SECONDS), 
		                      0, MAX_STAMINA);
        
       
        
        // установить новое время начала восстановления stamima,
        // это время равно: текущее время минус остаток от деления (timediff % STAMINE_RECOVERY_TIME_IN_SECONDS)
        // данное время нужно при таймере с обратным отсчетом до полного восстановления
		if(Stamina < MAX_STAMINA)
		{
			float reduce = (float)(totalSeconds % STAMINE_RECOVERY_TIME_IN_SECONDS);
			StaminaStartingRecoveryTime = DateTime.UtcNow.AddSeconds(-reduce);
		}

        
        
    }

    

    private void Update()
	{
		if(Stamina < MAX_STAMINA)
		{
			// восстановление
			if(SecondsLeft <= 0)
			{
				// Adds at most one point per frame; the start resets to now, so time past zero is
				// not carried over.
				Recovery1Stamina();
			}
		}
	}

    // +1 stamima
    private void Recovery1Stamina()
    {
        Stamina = Mathf.Clamp(Stamina + 1, 0, MAX_STAMINA);
        StaminaStartingRecoveryTime = DateTime.UtcNow;
    }

    // когда начинается восстановление, нужно записать время начала
    private void StartNewRecoverying()
    {
		if(Stamina < MAX_STAMINA)
		{
	        StaminaStartingRecoveryTime = DateTime.UtcNow;
		}
    }

	// полное восстановление
	public void Fill()
	{
		Stamina = MAX_STAMINA;
        StaminaStartingRecoveryTime = DateTime.UtcNow;
    }

    public float SecondsLeft
    {
		// Full stamina reports a whole interval. Below full it counts down from 1200 and turns
		// negative once a point is due, which Update watches for.
		get { return Stamina >= MAX_STAMINA ? STAMINE_RECOVERY_TIME_IN_SECONDS : STAMINE_RECOVERY_TIME_IN_SECONDS - (float)(DateTime.UtcNow - StaminaStartingRecoveryTime).TotalSeconds; }
    }
    public float Progress
    {
		// Example: 300 seconds elapsed gives SecondsLeft 900 and Progress 0.25; a due point gives
		// 1 and full stamina gives 0.
		get { return 1f - Mathf.Clamp01(SecondsLeft / STAMINE_RECOVERY_TIME_IN_SECONDS); }
    }
		


	
	public void ShowPurchaseStamina(string prefixMsg = null) 
	{
		if (Stamina == MAX_STAMINA)
		{
			UIPopup.ShowCustomized(UIPopup.Type.PowerIsFull, "msg-PowerIsFull");
		}
		else
		{
			if(!string.IsNullOrEmpty(prefixMsg))
			{
				// A non-empty prefix gets its own line above the localized message, and a null
				// prefix adds nothing when concatenated.
				prefixMsg += "\n";
			}

			if (GameManager.PlayerDiamond >= STAMINE_DIAMOND_PRICE)
			{
				UIPopup.ShowCustomized(UIPopup.Type.NotEnoughPower, prefixMsg + Localization.Format("msg-NotEnoughPower", STAMINE_DIAMOND_PRICE),
					(UIPopupResult result) =>
					{
						if (result == UIPopupResult.OK)
						{
							if (GameManager.PlusOrMinusPlayerDiamond(-STAMINE_DIAMOND_PRICE))
							{
								Fill();
							}
						}
						else if (result == UIPopupResult.Done)
						{
							DEBUG.LogError("[AD] Free Stamina!!!");
						}
					},
					null
				);
			}
			else
			{
				UIPopup.ShowCustomized(UIPopup.Type.NotEnoughPower,  prefixMsg + Localization.Format("msg-NotEnoughPower-IAP", IAPInitialize.GetIAPInfo(IAPSKU.RecoverStamina).Details.Price),
					                    (UIPopupResult result) => {
						                if(result == UIPopupResult.OK)
						                {
						                    // The activity indicator shows only when the purchase
						                    // starts, and the callback hides it. A user cancel
						                    // ends silently; other failures show the store
						                    // message.
						                    if(IAPInitialize.Purchase(IAPSKU.RecoverStamina, 
						                        delegate(IAPSKU sku, bool b, int code, string msg){
						                                UIPopup.StopActivityIndicator();
						                                if(b)
						                                {
						                                    Fill();
						                                }
						                                else if(code != (int)BillingResult.BillingResponseResultUserCanceled)
						                                {
						                                    UIPopup.ShowMessage(string.Format("{0}\n{1}",Localization.Get("msg-purchase-failed"),msg), null);
						                                }
									}))
						                    {
						                        UIPopup.StartActivityIndicator();
						                    }
						                }
						                else if(result == UIPopupResult.Done)
						                {
						                    DEBUG.LogError("[AD] Free Stamina!!!");
						                }
					            },
					            null
				            );
			}
		}
	}


}
