using System;
using belranex.UI;
using UnityEngine;

/// <summary>
/// The live stamina ("actions") pool, saved in store "Action". Below the maximum it recovers one
/// point per RECOVERY_SECONDS from the time recovery started; rewards may fill it past the maximum.
/// </summary>
public class ActionManager
{
	const string STORE = "Action";

	public const int RECOVERY_SECONDS = 300;

	public const int DIAMOND_PRICE = 50;

	static ActionManager _instance;

	public static ActionManager Instance
	{
		get { return _instance ?? (_instance = new ActionManager()); }
	}

	/// <summary>
	/// Maximum stamina: 30 at level 1 and one more per level.
	/// </summary>
	public static int CurrentMaxStamina
	{
		get { return MaxStaminaOf((int)GameManager.PlayerLevel); }
	}

	/// <summary>
	/// Maximum stamina at the level before the current one (shown on level up).
	/// </summary>
	public static int LastMaxStamina
	{
		get { return MaxStaminaOf(Math.Max(1, (int)GameManager.PlayerLevel - 1)); }
	}

	static int MaxStaminaOf(int level)
	{
		return 29 + level;
	}

	int Stored
	{
		get { return xDataPrefs.Get(STORE, "Stamina", CurrentMaxStamina); }
		set { xDataPrefs.Set(STORE, "Stamina", value); }
	}

	DateTime RecoveryStart
	{
		get { return new DateTime(xDataPrefs.Get(STORE, "RecoveryStart", DateTime.UtcNow.Ticks), DateTimeKind.Utc); }
		set { xDataPrefs.Set(STORE, "RecoveryStart", value.Ticks); }
	}

	/// <summary>
	/// Current stamina, with the points recovered since the last read added.
	/// </summary>
	public int Stamina
	{
		get
		{
			int stamina = Stored;
			int max = CurrentMaxStamina;
			if (stamina < max)
			{
				var start = RecoveryStart;
				int recovered = (int)((DateTime.UtcNow - start).TotalSeconds / RECOVERY_SECONDS);
				if (recovered > 0)
				{
					stamina = Math.Min(max, stamina + recovered);
					Stored = stamina;
					RecoveryStart = start.AddSeconds(recovered * RECOVERY_SECONDS);
				}
			}
			return stamina;
		}
	}

	public int GetCurrentStamine()
	{
		return Stamina;
	}

	/// <summary>
	/// Seconds until the next point; a whole interval while full.
	/// </summary>
	public float SecondsLeft
	{
		get
		{
			if (Stamina >= CurrentMaxStamina)
			{
				return RECOVERY_SECONDS;
			}
			return Mathf.Max(0f, RECOVERY_SECONDS - (float)(DateTime.UtcNow - RecoveryStart).TotalSeconds);
		}
	}

	/// <summary>
	/// Spends stamina; false, spending nothing, when there is too little.
	/// </summary>
	public bool UseStamina(int cost)
	{
		int stamina = Stamina;
		if (stamina < cost)
		{
			return false;
		}
		if (stamina >= CurrentMaxStamina && stamina - cost < CurrentMaxStamina)
		{
			RecoveryStart = DateTime.UtcNow;
		}
		Stored = stamina - cost;
		MissionController.Instance.Collect(MissionController.MissionGroup.Daily, MissionController.MissionName.SpendAction, cost);
		return true;
	}

	public void Add(int amount)
	{
		Stored = Math.Max(0, Stamina + amount);
	}

	/// <summary>
	/// Takes stamina and its recovery time from the server's copy (ServerData.generalInstance).
	/// </summary>
	public void resetActionManager()
	{
		var general = ServerData.generalInstance;
		if (general == null)
		{
			return;
		}
		Stored = general.actions;
		if (general.apRecoverTimePoint > 0)
		{
			RecoveryStart = new DateTime(general.apRecoverTimePoint, DateTimeKind.Utc);
		}
	}

	/// <summary>
	/// Offers a refill for diamonds; short of diamonds, the shop.
	/// </summary>
	public void ShowPurchaseStamina()
	{
		if (Stamina >= CurrentMaxStamina)
		{
			UIPopup.ShowCustomized(UIPopup.Type.PowerIsFull, Localization.Get("msg-PowerIsFull"), null);
			return;
		}
		UIPopup.ShowCustomized(UIPopup.Type.NotEnoughPower, Localization.Format("msg-NotEnoughPower", DIAMOND_PRICE), result =>
		{
			if (result != UIPopupResult.OK)
			{
				return;
			}
			GameManager.PurchaseActionWithDiamond(DIAMOND_PRICE, () =>
			{
				Stored = Math.Max(Stamina, CurrentMaxStamina);
			});
		});
	}
}
