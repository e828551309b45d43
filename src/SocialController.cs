/*
 * Keeps one persistent object that activates Google Play Games for Unity's Social API and signs
 * the user in at start. Score, achievement and UI calls go through Authenticated. Only the UI
 * calls start a sign-in when signed out; the others are dropped.
 */
using UnityEngine;

public class SocialController : MonoBehaviour {
	
	private static SocialController mInstance;
	public static SocialController Instance
	{
		get
		{
			return mInstance;
		}
	}
	
	public enum GameCircleInitStatus
	{
		Uninitialized,
		InitializationRequested,
		Ready,
		Unavailable,
	}
	
	private GameCircleInitStatus GameCircleStatus;
	
	// Use this for initialization
	void Awake ()
	{
		if (mInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy (gameObject);
		}
		Init ();
	}		
	
	void Start () 
	{
		AuthenticateUser ();
	}
	
	/// <summary>
	/// On resume, sign-in runs again only if the user is already authenticated, so a signed-out
	/// user is not prompted here.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if (!isPause) 
		{
			Authenticated(AuthenticateUser);		
		}
	}
	
	void AuthenticateUser()
	{
		AuthenticateUser (null);
	}
	
	/// <summary>
	/// onComplete runs only after a successful sign-in; a failure is only logged.
	/// </summary>
	void AuthenticateUser(System.Action onComplete)
	{
		if (Social.localUser != null) 
		{
			Social.localUser.Authenticate( (bool b) =>
			               {
				if(!b)
				{
					DEBUG.LogInfoWithTag("Social", "Failed to authenticate");
				}
				else
				{
					DEBUG.LogInfoWithTag("Social", "succeed to authenticate");
					if(onComplete != null)
					{
						onComplete();
					}
				}
			});
		}		
	}

	/// <summary>
	/// Init runs from Awake, so the platform is active before Start calls AuthenticateUser.
	/// </summary>
	void Init()
	{				
		//===========UNITY SOCIAL==================
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	
	public void ReportLeaderBoardScores(string id, long value)
	{
		Authenticated (() => 
		{
			Social.ReportScore(value, id,(bool success) => 
			{
				DEBUG.LogInfoWithTag("Social", "commit result success");			
			});
		});		
	}
	
	public void ReportAchievementCompleted(string id)
	{
		Authenticated (() => 
		{
			// A progress of 100.0 marks the achievement complete.
			Social.ReportProgress(id, 100.0, (bool result) => 
			{
				if (!result)
				{
					Debug.LogError("Report Achievement Failed");
				}
			});
		});		
	}
	
	public void ShowLeaderBoardUI()
	{		
		Authenticated (Social.ShowLeaderboardUI, true);
	}
	
	public void ShowAchievementUI()
	{
		Authenticated (Social.ShowAchievementsUI, true);
	}
	
	private bool Authenticated(System.Action action)
	{
		return Authenticated (action, false);
	}

	/// <summary>
	/// Returns the signed-in state at call time, which is false even when a started sign-in later
	/// succeeds.
	/// </summary>
	private bool Authenticated(System.Action action, bool reSignIn)
	{
		System.Action actionWithSounds = () => 
		{
			if (action != null) 
			{
				action();
			}
		};
		
		if(Social.localUser.authenticated)
		{
			actionWithSounds();
		}
		//need login
		else if (reSignIn) 
		{
			AuthenticateUser(actionWithSounds);		
		}

		return Social.localUser.authenticated;
	}
}
