/*
 * Drives the chapter and level map screen. On show it loads every non-challenge level record from
 * the game data store into _mapLevelInfos, registers each level's three missions with
 * MissionManager, picks a starting chapter, level and type, draws that chapter and then asks the
 * server for progress. The server callback overwrites stars and lock state, works out the furthest
 * unlocked level and redraws. Refresh rebuilds the pooled level items for the current chapter and
 * type, selects the item whose number matches _currentLevelNumber, and RefreshDesc fills the
 * detail panel. Navigation, tab and item handlers change the current chapter, level and type
 * fields, block clicks briefly through MaskButton and replay the Left/Right tweens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using GameDataEditor;
using LitJson;
using UnityEngine;
using belranex.UI;

public class MapViewPage : BasePrimaryViewPage
{
	public GameObject ComponentObject;
	public GameObject BackgoundObject;
	public GameObject BtnPrevious; //上一
	public GameObject BtnNext; //下一
	public MapTabButton BtnTabNormal; //剧情-普通
	public MapTabButton BtnTabElite; //剧情-精英
	public MapTabButton BtnTabFuben; //关卡

	public GameObject JuqingSaodang; //剧情扫荡按钮
	public GameObject GuanqiaSaodang; //关卡扫荡按钮

	public UILabel ChapterName; //章节名
	public UILabel ChapterNameEn; //章节名
	public UILabel ChapterLocked; //章节提示
	public UILabel ChapterLockedEn; //章节提示
	public UIScrollView MapLevelScrollView; //关卡滑动组件
	public UIGrid MapLevelList; //关卡列表

	public UILabel LevelName; //关卡名
	public UILabel LevelType; //关卡类型
	public UILabel RecommendLabel; //主打武器标签
	public Transform RecommendWeaponTarget; //主打武器观察对象
	public UILabel CurrentPowerValue;
	public UILabel RecommendPowerValue;
	public LevelDropItem[] DropItems;
	public List<UISprite> Stars; //关卡评价
	public List<UILabel> Missions;

	public UIDOTweenPosition Left;
	public UIDOTweenPosition Right;

	/// <summary>
	/// Read once by Refresh when it is called with toNext true: it moves the selection to the
	/// following level, and the flag is then cleared.
	/// </summary>
	public bool ToNextLevel;

	/// <summary>
	/// Selected item, set by RefreshLevels when an item's number matches _currentLevelNumber, or by
	/// a click; RefreshDesc, Sweep and OnBtnGoOnClick all read its Model.
	/// </summary>
	private MapLevelItem _currentLevelItem;
	private int _currentChapterIndex = 1; //当前章节
	private int _currentLevelNumber = 1; //当前关卡
	private List<GDEMapLevelData> _currentChapterLevels; //当前章节数据
	private int _maxChapterIndex; //最大章节
	
	/// <summary>
	/// Type values in use are 0 for normal and 1 for elite (the two tabs), 2 for dungeon, 3 for
	/// endless and 4 for challenge, as the field defaults below show.
	/// </summary>
	private int _chapterType; //章节类型：普通/精英
	private int _lastChapterType; //已解锁的章节类型：普通/精英
	/// <summary>
	/// Furthest unlocked normal level found by InitMapLevels; it starts at chapter 1, level 1.
	/// </summary>
	private int _lastChapterIndex = 1; //已解锁的章节
	private int _lastLevelNumber = 1; //已解锁的关卡
	
	private int _lastDungeonChapterIndex = 1; //已解锁的副本章节
	private int _lastDungeonLevelNumber = 1; //已解锁的副本关卡
	private int _lastDungeonChapterType = 2; //副本章节类型
	
	private int _lastEndlessChapterIndex = 1; //已解锁的无尽章节
	private int _lastEndlessLevelNumber = 1; //已解锁的无尽关卡
	private int _lastEndlessChapterType = 3; //无尽章节类型

	private int _challengeChapterType = 4; //挑战章节类型

	/// <summary>
	/// Chapter whose items are currently built; RefreshLevels skips the rebuild when isInit is set
	/// and the chapter has not changed.
	/// </summary>
	private int _showedChapterIndex;
	private readonly List<MapLevelItem> _maps = new List<MapLevelItem>();
	private readonly List<GDEMapLevelData> _mapLevelInfos = new List<GDEMapLevelData>();

	private GameObject _recommendWeapon;
	/// <summary>
	/// Chapter, number and type digits joined as text, so chapter 1, level 1, type 0 gives "110";
	/// MapListCallback compares it with GameManager.LastMapLevel to detect new progress.
	/// </summary>
	private string _lastLevelKey = "110";

	/// <summary>
	/// True between OnShow and OnHide; OnMapLevelItemClick ignores items while it is false.
	/// </summary>
	private bool _isPageAlive;

	/// <summary>
	/// Collects up to two blocking reasons into one message: the level is still locked, or its
	/// chapter has an unlock-level requirement. Either one shows a popup instead of starting.
	/// </summary>
	public void OnBtnGoOnClick()
	{
		var flag = false;
		var unlockCondition = new StringBuilder();
		if (_currentLevelItem.Model.Locked)
		{
			flag = true;
			// Dungeon levels put their own number into the message; elite level 1 points to elite
			// mode, and every other locked level points to the previous level.
			if (_currentLevelItem.Model.Type == 2)
			{
				unlockCondition.Append(Localization.Format("msg-unlockCondition-DungeonMode",
					_currentLevelItem.Model.Number));
			}
			else
			{
				if (_currentLevelItem.Model.Type == 1)
					unlockCondition.Append(_currentLevelItem.Model.Number != 1 ? Localization.Get("msg-unlockCondition-lastlevel") : Localization.Get("msg-unlockCondition-eliteMode"));
				else
					unlockCondition.Append(Localization.Get("msg-unlockCondition-lastlevel"));
			}
		}
		// A chapter requirement above zero blocks entry even when the level itself is unlocked.
		if (GameManager.GetUnlockLevelOfChapter(_currentLevelItem.Model.Chapter) > 0)
		{
			flag = true;
			if (unlockCondition.Length > 0)
			{
				// English joins the two reasons with spaces around the word; other languages join
				// them directly.
				switch (Localization.language)
				{
					case "English":
						unlockCondition.Append(" " + Localization.Get("msg-and") + " ");
						unlockCondition.Append(Localization.Format("msg-unlockCondition-unlocklevel",
							GameManager.GetUnlockLevelOfChapter(_currentLevelItem.Model.Chapter)));
						break;
					default:
						unlockCondition.Append(Localization.Get("msg-and"));
						unlockCondition.Append(Localization.Format("msg-unlockCondition-unlocklevel",
							GameManager.GetUnlockLevelOfChapter(_currentLevelItem.Model.Chapter)));
						break;
				}
			}
			else
			{
				unlockCondition.Append(Localization.Format("msg-unlockCondition-unlocklevel",
					GameManager.GetUnlockLevelOfChapter(_currentLevelItem.Model.Chapter)));
			}
		}
		if (flag)
			UIPopup.ShowMessage(unlockCondition.ToString());
		else
		{
			if (GlobalSettingManager.Instance != null)
			{
				// Scene key as "ZLevel.chapter.number.type", for example chapter 2, level 3,
				// normal gives "ZLevel.2.3.0"; the type comes from the page's _chapterType.
				GlobalSettingManager.Instance.storeLoadSceneName = "ZLevel." + _currentLevelItem.Model.Chapter + "." + _currentLevelItem.Model.Number + "." + _chapterType;
				GameManager.LevelType = (GameManager.GameType)_currentLevelItem.Model.LevelType;
				GameManager.CurrentPlayingLevel = _currentLevelItem.Model;
			}
			// Clears the click mask now, so the mask set by earlier actions is not left active on
			// the preparation page.
			MaskEnd();
			UIManager.Instance.PrepareViewPage.FromViewPage = PrepareViewPage.From.Map;
			UIManager.Instance.TranslatePage(this, UIManager.Instance.PrepareViewPage);
		}
	}

	//返回
	public void OnBtnBackClick()
	{
		MaskEnd();
		UIManager.Instance.TranslatePage(this, UIManager.Instance.MainPage);
	}

	public void OnBtnPreviousClick()
	{
		// Chapter 1 is the lowest; resetting the level to 1 makes the new chapter select its first
		// item.
		if (_currentChapterIndex <= 1)
			return;

		MaskButton();

		_currentChapterIndex--;
		_currentLevelNumber = 1;

		// Each panel tweens out and, when finished, is scheduled to tween back in 0.01 seconds
		// later; Refresh below runs immediately.
		Left.Play(false, () => { Invoke("LeftShow", 0.01f); });
		Right.Play(false, () => { Invoke("RightShow", 0.01f); });

		Refresh(false, false);
	}

	public void OnBtnNextClick()
	{
		// _maxChapterIndex, set in OnShow, is the upper bound.
		if (_currentChapterIndex >= _maxChapterIndex)
			return;
		MaskButton();

		_currentChapterIndex++;
		_currentLevelNumber = 1;

		Left.Play(false, () => { Invoke("LeftShow", 0.01f); });
		Right.Play(false, () => { Invoke("RightShow", 0.01f); });

		Refresh(false, false);
	}

	public void OnTabButtonClick(int tab)
	{
		// Clicking the tab that is already active does nothing.
		if (_chapterType == tab)
			return;

		// Dungeon and endless modes have no normal/elite tabs, so tab changes are ignored.
		if ((GameManager.LevelMode & (GameManager.GameMode.Dungeon | GameManager.GameMode.Endless)) != 0)
			return;

		MaskButton();
		_chapterType = tab;
		// Tab 1 switches the game to elite mode and any other value to normal; the current level
		// number is kept.
		GameManager.LevelMode = tab == 1 ? GameManager.GameMode.Elite : GameManager.GameMode.Normal;

		Left.Play(false, () => { Invoke("LeftShow", 0.01f); });
		Right.Play(false, () => { Invoke("RightShow", 0.01f); });

		Refresh(false, false);
	}

	/// <summary>
	/// Checks diamonds, then three stars on the selected level, then stamina, and stops at the
	/// first failure with an alert. Nothing is deducted here; the values go to SweepViewPage.
	/// </summary>
	private void Sweep(int sweepTimes, int diamonds)
	{
		if(GameManager.PlayerDiamond < diamonds)
		{
			UIPopup.ShowAlert("msg-sweep-diamonds-not-enouth");
			return;
		}
		
		if(_currentLevelItem.Model.Stars < 3)
		{
			UIPopup.ShowAlert("msg-sweep-stars-not-enouth");
			return;
		}

		// Stamina is (6 + chapter − 1) × (type + 1) × runs, so chapter 3 elite (type 1) swept 5
		// times needs (6 + 2) × 2 × 5 = 80.
		var needStamina = (6 + (_currentLevelItem.Model.Chapter - 1)) * (_currentLevelItem.Model.Type + 1) * sweepTimes;
		if(ActionManager.Instance.Stamina >= needStamina)
		{
			UIManager.Instance.SweepViewPage.SetValue(_currentLevelItem.Model, diamonds, sweepTimes);
			UIManager.Instance.SweepViewPage.Show();
		}
		else
		{
			UIPopup.ShowAlert("msg-stamina-not-enouth");
		}
	}

	/// <summary>
	/// Story sweeps cost one diamond per run.
	/// </summary>
	public void OnSweep1ButtonClick()
	{
		Sweep(1, 1);
	}
	
	public void OnSweep5ButtonClick()
	{
		Sweep(5, 5);
	}
	
	public void OnSweep10ButtonClick()
	{
		Sweep(10, 10);
	}
	
	/// <summary>
	/// Dungeon sweeps cost 15 diamonds per run.
	/// </summary>
	public void OnGuanqiaSweep1ButtonClick()
	{
		Sweep(1, 15);
	}
	
	public void OnGuanqiaSweep5ButtonClick()
	{
		Sweep(5, 75);
	}
	
	public void OnGuanqiaSweep10ButtonClick()
	{
		Sweep(10, 150);
	}

	private void LeftShow()
	{
		Left.Play(true);
	}

	private void RightShow()
	{
		Right.Play(true);
	}

	/// <summary>
	/// With no last-played level, or with a challenge level, it clears it and starts from the
	/// stored position for the current mode; otherwise it reopens at the last-played chapter, level
	/// and type.
	/// </summary>
	public void InitMapInfo()
	{
		var lastLevel = GameManager.CurrentPlayingLevel;
		if (lastLevel == null || lastLevel.Type == _challengeChapterType)
		{
			GameManager.CurrentPlayingLevel = null;
			switch (GameManager.LevelMode)
			{
				case GameManager.GameMode.Endless:
					_currentChapterIndex = _lastEndlessChapterIndex;
					_currentLevelNumber = _lastEndlessLevelNumber;
					_chapterType = _lastEndlessChapterType;
					break;
				case GameManager.GameMode.Dungeon:
					_currentChapterIndex = _lastDungeonChapterIndex;
					_currentLevelNumber = _lastDungeonLevelNumber;
					_chapterType = _lastDungeonChapterType;
					break;
				default:
					_currentChapterIndex = _lastChapterIndex;
					_currentLevelNumber = _lastLevelNumber;
					_chapterType = _lastChapterType;
					break;
			}
		}
		else
		{
			_currentChapterIndex = lastLevel.Chapter;
			_currentLevelNumber = lastLevel.Number;
			_chapterType = lastLevel.Type;
		}
	}

	public override void OnShow()
	{
		_isPageAlive = true;
		
		base.OnShow();
		
		// Cleared first because InitMapLevels only appends to the list.
		_mapLevelInfos.Clear();
		InitMapLevels();
		InitMapInfo();

		// Groups the records by chapter across all types; only the number of groups is used, so
		// _maxChapterIndex equals the count of distinct chapters.
		var chapterLevels =
			(from levelInfo in _mapLevelInfos
				group levelInfo by levelInfo.Chapter
				into chapters
				orderby chapters.Key
				select chapters.Count());

		// Dungeon and endless modes are limited to one chapter, which also hides the previous and
		// next buttons.
		_maxChapterIndex = (GameManager.LevelMode & (GameManager.GameMode.Dungeon | GameManager.GameMode.Endless)) != 0
			? 1
			: chapterLevels.Count();

		// Stores the key built from local data, so MapListCallback can tell whether the server
		// reports different progress.
		GameManager.LastMapLevel = _lastLevelKey;

		// Draws from local data straight away; the network result redraws later.
		Refresh(false, true);
		// The waiting indicator stays until MapListCallback calls WaitingEnd.
		UIManager.Instance.WaitingBegin();
		NetManager.Instance.getMapList(MapListCallback);
		
		// Normal and elite modes get the two story tabs and the story sweep buttons; other modes
		// get the single dungeon tab and dungeon sweep buttons.
		if((GameManager.LevelMode & (GameManager.GameMode.Normal | GameManager.GameMode.Elite)) != 0)
		{
			BtnTabNormal.gameObject.SetActive(true);
			BtnTabElite.gameObject.SetActive(true);
			BtnTabFuben.gameObject.SetActive(false);
			
			BtnTabNormal.SetSelect(_chapterType == 0);
			BtnTabElite.SetSelect(_chapterType == 1);
			
			EventDelegate.Add(BtnTabNormal.onClick, () =>
			{
				OnTabButtonClick(0);
				BtnTabNormal.SetSelect(true);
				BtnTabElite.SetSelect(false);
			});
			
			EventDelegate.Add(BtnTabElite.onClick, () =>
			{
				OnTabButtonClick(1);
				BtnTabNormal.SetSelect(false);
				BtnTabElite.SetSelect(true);
			});
			
			JuqingSaodang.SetActive(true);
			GuanqiaSaodang.SetActive(false);
		}
		else
		{
			BtnTabFuben.gameObject.SetActive(true);
			BtnTabFuben.SetSelect(true);
			BtnTabNormal.gameObject.SetActive(false);
			BtnTabElite.gameObject.SetActive(false);
			
			JuqingSaodang.SetActive(false);
			GuanqiaSaodang.SetActive(true);
		}
		
		// Blocks clicks for a short time while the opening tweens play.
		MaskButton();
	}

	public override void OnHide()
	{
		base.OnHide();
		_isPageAlive = false;
	}

	//初始化关卡数据
	private void InitMapLevels()
	{
		List<string> keys;
		// Keys of every record under the MapLevel schema; each one is looked up and filtered
		// below.
		GDEDataManager.GetAllDataKeysBySchema("MapLevel", out keys);
		// Mission key builder with a maximum capacity of seven characters; "10-12-1" just fits,
		// and appending more throws.
		var str = new StringBuilder(5, 7);
		
		keys.ForEach(key =>
		{
			GDEMapLevelData levelInfo;
			GDEDataManager.DataDictionary.TryGetCustom(key, out levelInfo);

			// Challenge levels are left out of both the level list and mission registration.
			if (levelInfo.Type == _challengeChapterType)
				return;
			
			_mapLevelInfos.Add(levelInfo);

			// Only unlocked normal levels move the furthest position; chapter is compared first
			// and then number, so (2, 1) beats (1, 9).
			if (!levelInfo.Locked && levelInfo.Type == 0)
			{
				if (levelInfo.Chapter > _lastChapterIndex)
				{
					_lastChapterIndex = levelInfo.Chapter;
					_lastLevelNumber = levelInfo.Number;
					_lastChapterType = levelInfo.Type;
				}
				else
				{
					if (levelInfo.Chapter == _lastChapterIndex)
					{
						if (levelInfo.Number > _lastLevelNumber)
						{
							_lastChapterIndex = levelInfo.Chapter;
							_lastLevelNumber = levelInfo.Number;
							_lastChapterType = levelInfo.Type;
						}
						else if (levelInfo.Number == _lastLevelNumber && levelInfo.Type > _lastChapterType)
						{
							_lastChapterIndex = levelInfo.Chapter;
							_lastLevelNumber = levelInfo.Number;
							_lastChapterType = levelInfo.Type;
						}
					}
				}
			}
			// Rebuilt for every record, so after the loop it reflects the furthest level found.
			_lastLevelKey = _lastChapterIndex.ToString() + _lastLevelNumber.ToString() + _lastChapterType.ToString();
			
			// Empties the builder before building the "chapter-number-type" key for this record.
			str.Remove(0,str.Length);
			str.Append(levelInfo.Chapter).Append("-").Append(levelInfo.Number).Append("-").Append(levelInfo.Type);
			// Mission parameters are comma separated and reward lists are semicolon separated.
			var miss = new List<Mission>
			{
				GetMissionsForLevel(levelInfo.Mission1Name, levelInfo.Mission1Param.Split(','), levelInfo.Mission1Reward.Split(';')),
				GetMissionsForLevel(levelInfo.Mission2Name, levelInfo.Mission2Param.Split(','), levelInfo.Mission2Reward.Split(';')),
				GetMissionsForLevel(levelInfo.Mission3Name, levelInfo.Mission3Param.Split(','), levelInfo.Mission3Reward.Split(';'))
			};
			// Removing any existing entry first lets every OnShow re-register the missions instead
			// of adding the same key twice.
			if(MissionManager.Instance.AllLevelMissions.ContainsKey(str.ToString()))
				MissionManager.Instance.AllLevelMissions.Remove(str.ToString());
			MissionManager.Instance.AllLevelMissions.Add(str.ToString(), miss);
		});
	}

	//初始化关卡任务
	private Mission GetMissionsForLevel(string missionName, IList<string> param, IList<string> reward)
	{
		// Empty reward entries, such as one after a trailing semicolon, are skipped. "A,B,3" gives
		// type A, id B and amount 3, while "A,3" gives an empty id and amount 3. A bad enum name
		// or number throws.
		var rewards = reward.Where(t => !string.IsNullOrEmpty(t)).Select(t => t.Split(',')).Select(item => item.Length >= 3 ? new MissionReward((MissionReward.Type)Enum.Parse(typeof(MissionReward.Type), item[0]), item[1], int.Parse(item[2])) : new MissionReward((MissionReward.Type)Enum.Parse(typeof(MissionReward.Type), item[0]), string.Empty, int.Parse(item[1]))).ToList();
		// param[1] is the mission's target value; param[0] is an id, and "All" becomes an empty
		// id.
		var mission = new Mission(MissionCategory.OneGame, float.Parse(param[1]), rewards)
		{
			Type = (MissionType) Enum.Parse(typeof(MissionType), missionName),
			ID = !"All".Equals(param[0]) ? param[0] : string.Empty
		};
		return mission;
	}

	//刷新界面
	private void Refresh(bool isInit, bool toNext)
	{
		// Tries the next level in the same chapter and type, then level 1 of the next chapter; if
		// neither exists, the position stays the same.
		if (toNext && ToNextLevel)
		{
			var levelinfo = _mapLevelInfos.Find(data => (data.Chapter == _currentChapterIndex) && (data.Number == (_currentLevelNumber + 1)) && (data.Type == (int)_chapterType));
			if (levelinfo != null)
			{
				_currentLevelNumber++;
			}
			else
			{
				var chapterinfo = _mapLevelInfos.Find(data => (data.Chapter == (_currentChapterIndex + 1)) && (data.Number == 1) && (data.Type == (int)_chapterType));
				if (chapterinfo != null)
				{
					_currentChapterIndex++;
					_currentLevelNumber = 1;
				}
			}
			ToNextLevel = false;
		}

		BtnPrevious.SetActive(_currentChapterIndex > 1);
		BtnNext.SetActive(_currentChapterIndex < _maxChapterIndex);
		
		var unlockLevel = GameManager.GetUnlockLevelOfChapter(_currentChapterIndex);
		// All four chapter labels are hidden, and only the pair for the current language is shown
		// again.
		ChapterName.gameObject.SetActive(false);
		ChapterNameEn.gameObject.SetActive(false);
		ChapterLocked.gameObject.SetActive(false);
		ChapterLockedEn.gameObject.SetActive(false);
		var chapterName = ChapterName;
		var chapterLocked = ChapterLocked;
		if (Localization.language == "English")
		{
			chapterName = ChapterNameEn;
			chapterLocked = ChapterLockedEn;
		}
		chapterName.gameObject.SetActive(true);
		chapterName.text = Localization.Format("lb-Chapter", _currentChapterIndex);
		chapterLocked.gameObject.SetActive(true);
		chapterLocked.text = Localization.Format("lb-UnlockLevelOfChapter", unlockLevel);
		// Slides the lock hint's parent to x −22 when the chapter has no unlock requirement, and
		// back to 0 otherwise.
		chapterLocked.transform.parent.DOLocalMoveX(unlockLevel <= 0 ? -22 : 0, 0.5f);

		RefreshLevels(isInit);
		RefreshDesc(isInit);
		// Relies on RefreshLevels having set _currentLevelItem.
		_currentLevelItem.CenterMapItem();
	}

	//刷新关卡
	private void RefreshLevels(bool isInit)
	{
		if (isInit && _currentChapterIndex == _showedChapterIndex)
			return;

		MapLevelItem celectItem = null;
		RemoveAllLevels();
		// Only levels of the current chapter and type are listed.
		_currentChapterLevels = _mapLevelInfos.FindAll(data => (data.Chapter == _currentChapterIndex) && (data.Type == (int)_chapterType));
		for (int i = 0; i < _currentChapterLevels.Count; i++)
		{
			// AddMapLevelItem returns the item only when its number matches _currentLevelNumber;
			// if several match, the last one wins.
			var item = AddMapLevelItem(_currentChapterLevels[i], i, isInit);
			if (item)
				celectItem = item;
		}
		MapLevelList.Reposition();
		MapLevelScrollView.ResetPosition();

		// The first item links to the second (null when it is alone) and the last to the one
		// before it. Middle items get null.
		for (int i = 0; i < _maps.Count; i++)
		{
			if (i == 0)
			{
				_maps[i].CenterOn.Init(_maps.Count > 1 ? _maps[i + 1].CenterOn : null);
			}
			else if (i == _maps.Count - 1)
			{
				_maps[i].CenterOn.Init(_maps[i - 1].CenterOn);
			}
			else
			{
				_maps[i].CenterOn.Init(null);
			}
		}

		_showedChapterIndex = _currentChapterIndex;

		// Selection goes through the click handler, so the detail panel tweens and RefreshDesc
		// runs.
		if (celectItem)
		{
			OnMapLevelItemClick(celectItem, isInit);
		}
	}

	//刷新关卡信息
	private void RefreshDesc(bool isInit)
	{
		GDEMapLevelData model = _currentLevelItem.Model;
		var mapBaseName = Localization.Get(model.MapName());
		// The localized map name holds the level name and the type text separated by a comma;
		// fewer than two parts would fail the index below.
		var mapBaseDetails = mapBaseName.Split(',');
		LevelName.text = model.Chapter + "-" + model.Number + "    " + mapBaseDetails[0];
		LevelType.text = mapBaseDetails[1];

		//推荐武器
		var recommendGun = model.RecommendWeapon;
		// An unknown weapon id clears the label and removes any shown model.
		var gunModel = ItemsDataBase.Instance.GetGunByID(recommendGun);
		if (gunModel != null)
		{
			RecommendLabel.text = gunModel.LocalizedName;
			SetWeaponModel(gunModel);
		}
		else
		{
			RecommendLabel.text = string.Empty;
			SetWeaponModel(null);
		}
		
		//当前携带武器需求及推荐
		var currentPower = GameManager.CalcCurrentPower(model.PortableArms);
		var recommendPower = model.RecommendPower;
		CurrentPowerValue.text = currentPower.ToString("N0");
		// Red marks a current power below the recommended value.
		CurrentPowerValue.color = currentPower < recommendPower ? Color.red : Color.white;
		RecommendPowerValue.text = recommendPower.ToString("N0");
		
		// Set before mapId is read, so CurrentPlayingLevelId refers to this level; "1-1-0" is the
		// fallback key.
		GameManager.CurrentPlayingLevel = model;

		//评价、掉落道具
		var mapId = GameManager.CurrentPlayingLevel == null ? "1-1-0" : GameManager.CurrentPlayingLevelId; 
		// Drop and mission-state ids use underscores, while mission definitions use the hyphen
		// key.
		var dropId = model.Chapter + "_" + model.Number + "_" + model.Type;
		var missionStrings = MissionManager.Instance.AllLevelMissions[mapId];
		var missionStates = MissionManager.Instance.GetMissionState(dropId, mapId);
		// Every star starts empty, and only states above zero are lit; Stars and Missions need at
		// least as many entries as the level has missions.
		for (var j = 0; j < missionStrings.Count; j++)
		{
			Stars[j].spriteName = "xingxing";
			Missions[j].text = missionStrings[j].Description;
		}
		if (missionStates != null)
		{
			for (var j = 0; j < missionStates.Length; j++)
			{
				if (missionStates[j] <= 0)
					Stars[j].spriteName = "xingxing";
				else
					Stars[j].spriteName = "xingxing_1";
			}
		}
		
		int appearLength = 0;
		int allLength = DropItems.Length;
		var drops = ItemsDataBase.Instance.FindDropDownsById(dropId);
		if (drops != null)
		{
			for (int i = 0, max = drops.Count; i < max; i++)
			{
				var m = drops[i];
				// Entries with ItemType −1 take no slot. With three slots and five drops, one of
				// them −1, the first three valid drops are shown.
				if (m.ItemType == -1)
				{
					continue;
				}
				if (appearLength > allLength - 1)
				{
					break;
				}
				DropItems[appearLength].show();
				DropItems[appearLength].SetValue(m.Icon, m.Desc, m.ItemType);
				appearLength++;
			}
		}
		// Slots left unfilled are hidden.
		for (int i = appearLength; i < allLength; i++)
		{
			DropItems[i].hide();
		}
	}

	private void SetWeaponModel(GunModel gun)
	{
		// Only one preview exists at a time; the previous one is destroyed first.
		if (_recommendWeapon)
			Destroy(_recommendWeapon);

		if (gun != null)
		{
			var prefab = Resources.Load<GameObject>(gun.Setting.PrefabPath);
			_recommendWeapon = prefab ? GameObjectUtils.Instantiate(prefab) : null;
			if (_recommendWeapon != null)
			{
				var trans = _recommendWeapon.transform;
				trans.SetParent(RecommendWeaponTarget);
				// The model is scaled by gun.Scale, and its first child is centred and turned −90°
				// about the Y axis.
				trans.localScale = Vector3.one * gun.Scale;
				trans.localPosition = Vector3.zero;
				var child = trans.GetChild(0);
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.Euler(Vector3.down * 90f);
				// Moves the instance to the UI model layer.
				Layer.Set(_recommendWeapon, UIMapState.UIModelLayer, true);
			}
		}
	}

	private MapLevelItem AddMapLevelItem(GDEMapLevelData model, int index, bool isInit)
	{
		// Items come from the prefab pool and are reparented under the grid with their position
		// and scale reset, because pooled objects keep earlier state.
		GameObject objItem = UIPrefabPoolManager.Spawn("MapLevelItem");
		var item = objItem.GetComponent<MapLevelItem>();
		item.SetValue(model, index);
		item.name = "level" + index;
		item.transform.SetParent(MapLevelList.transform);
		objItem.transform.localPosition = Vector3.zero;
		objItem.transform.localScale = Vector3.one;
		objItem.SetActive(true);
		_maps.Add(item);
		if (model.Number == _currentLevelNumber)
			return item;
		return null;
	}
	
	private void RemoveAllLevels()
	{
		// Detaching children while iterating the transform can skip some of them, so the outer
		// loop repeats until none remain.
		while (MapLevelList.transform.childCount > 0)
		{
			foreach (Transform child in MapLevelList.transform)
			{
				child.SetParent(null);
				UIPrefabPoolManager.Despawn(child.gameObject);
			}
		}
		_maps.Clear();
	}
	
	public void OnMapLevelItemClick(MapLevelItem item, bool isInit)
	{
		if (!_isPageAlive)
			return;

		// Clicking the selected item only re-marks it and centres it.
		if (item == _currentLevelItem)
		{
			_currentLevelItem.SetSelected(true);
			item.CenterMapItem();
			return;
		}
		
		if (_currentLevelItem != null)
			_currentLevelItem.SetSelected(false);
		
		MaskButton();
		item.SetSelected(true);
		_currentLevelItem = item;

		// The selection changes at once, but the details are rebuilt only after the right panel
		// has tweened out, then it tweens back in.
		Right.Play(false, () =>
		{
			RefreshDesc(isInit);
			Invoke("RightShow", 0.01f);
		});
	}

	public void MapListCallback(WWW www)
	{
		// Ends the waiting indicator even when the request failed.
		UIManager.Instance.WaitingEnd();
		
		if (www.error != null)
		{
			// On error the page keeps showing local data.
			DEBUG.Log("get group error is :" + www.error);
		}
		else
		{
			var result = JsonMapper.ToObject<ResponseObj>(www.text);
			if (result.status == 1)
			{
				int lastChapter = 1;
				int lastLevel = 1;
				int lastType = 0;

				var content = result.content;
				var maps = JsonMapper.ToObject<List<Map>>(content);
				// Mission states are rebuilt from the server list.
				MissionManager.Instance.ClearMissionState();
				foreach(var i in maps)
				{
					var chapterId = i.chapter;
					foreach (var t in i.sections)
					{
						// Server entries with no matching local record, such as challenge levels,
						// are ignored.
						var mapLevel = _mapLevelInfos.Find(record => (record.Chapter == chapterId) && (record.Number == t.level) && (record.Type == t.type));
						if (mapLevel != null)
						{
							mapLevel.Stars = t.star;
							mapLevel.Locked = t.isLock;
							
							var dropId = i.chapter + "_" + t.level + "_" + t.type;
							MissionManager.Instance.AddMissionState(dropId, t.mission);
							
							// The last unlocked entry in server order becomes the furthest level,
							// not the highest number.
							if (!mapLevel.Locked)
							{
								lastChapter = i.chapter;
								lastLevel = t.level;
								lastType = t.type;
							}
						}
					}
				}

				_lastLevelKey = lastChapter.ToString() + lastLevel + lastType;

				var latestLevel = GameManager.CurrentPlayingLevel;
				// RefreshDesc sets CurrentPlayingLevel whenever a level is shown, so the jump to
				// the furthest level happens only when none was shown.
				if (latestLevel == null)
				{
					_currentChapterIndex = lastChapter;
					_currentLevelNumber = lastLevel;
					_chapterType = lastType;
				}
				else
				{
					_currentChapterIndex = latestLevel.Chapter;
					_currentLevelNumber = latestLevel.Number;
					_chapterType = latestLevel.Type;
				}
				
				if (GameManager.LastMapLevel == null)
					GameManager.LastMapLevel = _lastLevelKey;

				// If the server key differs from the one stored in OnShow, the new key is saved
				// and Refresh runs with toNext, so a set ToNextLevel can move the selection
				// forward.
				if (GameManager.LastMapLevel.Equals(_lastLevelKey))
					Refresh(false, false);
				else
				{
					GameManager.LastMapLevel = _lastLevelKey;
					Refresh(false, true);
				}
			}
		}
	}

	public void CenterSelected()
	{
		_currentLevelItem.CenterMapItem();
	}
	
	private void MaskButton()
	{
		// Cancelling any pending end makes repeated calls block clicks for 0.6 seconds from the
		// latest call.
		CancelInvoke("MaskEnd");
		UIManager.Instance.SetMaskClickTrue();
		Invoke("MaskEnd", 0.6f);
	}

	private void MaskEnd()
	{
		UIManager.Instance.SetMaskClickFalse();
	}

	private void OnEnable()
	{
		// Clears labels, drop names and level items, so earlier content is not visible before
		// OnShow redraws.
		ChapterName.text = string.Empty;
		ChapterNameEn.text = string.Empty;
		ChapterLocked.text = string.Empty;
		ChapterLockedEn.text = string.Empty;
		LevelName.text = string.Empty;
		LevelType.text = string.Empty;
		
		foreach (var content in Missions)
		{
			content.text = string.Empty;
		}
		
		foreach (var droip in DropItems)
		{
			droip.Name.text = string.Empty;
		}

		RemoveAllLevels();
	}
}
