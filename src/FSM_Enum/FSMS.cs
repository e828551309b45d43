/*
 * Holds static entry points for game flow: OpenShop moves the UI from the current page to the IAP
 * page, and FinishGame records a return flag before loading the UI. The FSM_Enum classes expose
 * GlobalSettingManager values as read-only integer properties.
 */
using UnityEngine;

using belranex.Actions;

public class FSMs : MonoBehaviour {

	public const string UiHostStart = "UI_HOST/START";
	public const string UiHostStop = "UI_HOST/STOP";
	public const string UiHostPause = "UI_HOST/PAUSE";
	public const string UiHostResume = "UI_HOST/RESUME";
	
	
	public static void OpenShop()
	{	
		UIManager.Instance.TranslatePage(UIManager.Instance.CurrentViewPage, UIManager.Instance.IapViewPage);	
	}
	
	#region GamingLevel
	public static void FinishGame(int flag)
	{
		// The flag is written before LoadManager.loadUI runs, so it is already set when loading
		// starts.
		GlobalSettingManager.Instance.returnFromGaming = flag;
		LoadManager.loadUI ();
	}
	#endregion
}

namespace FSM_Enum
{
	/// <summary>
	/// Each getter reads GlobalSettingManager.Instance on every access rather than caching, so
	/// later changes to those settings show through.
	/// </summary>
	public class GameMode
	{
		public static int Story
		{
			get { return GlobalSettingManager.Instance.gameMode_Story; }
		}

		public static int Infinity
		{
			get { return GlobalSettingManager.Instance.gameMode_Infinity; }
		}
	}

	public class UI
	{
		public static int Default
		{
			get { return GlobalSettingManager.Instance.UI_Default; }
		}

		public static int BackToMain
		{
			get { return GlobalSettingManager.Instance.UI_BackToMain; }
		}

		public static int NextLevel
		{
			get { return GlobalSettingManager.Instance.UI_NextLevel; }
		}

		public static int PlayAgain
		{
			get { return GlobalSettingManager.Instance.UI_PlayAgain; }
		}

		public static int RemindUpgrade
		{
			get { return GlobalSettingManager.Instance.UI_RemindUpgrade; }
		}
	}
}
