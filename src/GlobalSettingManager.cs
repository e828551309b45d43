/*
 * Holds cross-scene settings and flags in public fields on one component that survives scene
 * loads. Instance finds that component on first use and caches it.
 */
using UnityEngine;
using System;
using KB;

public class GlobalSettingManager : MonoBehaviour
{	
	public Func<bool> additional;

	public PVPRank PvpRank;
	public PVPPlayer PvpPlayer;
	public JidiServerData JidiAgainst;

	public bool popupLoaded;

	public int returnFromGaming;

	public int gameMode_Story;
	public int gameMode_Infinity;

	public int UI_Default;
	public int UI_BackToMain;
	public int UI_NextLevel;
	public int UI_PlayAgain;
	public int UI_RemindUpgrade;

	public string storeLoadSceneName = string.Empty;

	public int uiEntry = -1; //-1――由關卡決定， 0―開始畫面， 1―關卡畫面
	
	public bool GOS_IsTrial;
	public bool GOS_IsOnTrial;

	public bool StoreToggles_Primary;
	public bool StoreToggles_Secondary;
	public bool StoreToggles_Armor;
	public bool StoreToggles_Ally;
	public bool StoreToggles_Item;

	public GameObject UIModel_RecommendGun;

	public bool Guide;
	
	protected static GlobalSettingManager instance;
	
	public static GlobalSettingManager Instance
	{
		get
		{
			if (instance == null) {
				// Searches the scene only while the cache is empty; if none is found it logs an
				// error and returns null, so the search repeats on the next access.
				instance = (GlobalSettingManager)FindObjectOfType(typeof(GlobalSettingManager));
				if (instance == null) {
					DEBUG.LogError("An instance of " + typeof(GlobalSettingManager) + 
				       " is needed in the scene, but there is none.");
				}
			}
			
			return instance;
		}
	}
	
	public void Awake()
	{
		// Keeps the component alive across scene loads, so the cached instance stays valid.
		DontDestroyOnLoad(this);
	}
	
	public void Start()
	{
	}
}
