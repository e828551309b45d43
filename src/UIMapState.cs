/*
 * Fills the map-detail panel for a chosen level. Selected resolves the map into
 * GameManager.CurrentPlayingGameMap, then a coroutine rebuilds the recommended-gun preview and the
 * labels from it. The preview object lives in GlobalSettingManager, so each refresh destroys the
 * previous one first. Two helpers give a chapter's next unlockable level and its branch.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UIMapState : MonoBehaviour
{
	public UILabel lbReward;
	public UILabel lbMission1;
	public UILabel lbMission2;
	public UILabel lbRecommendGun;
	public GameObject goModel;

	public GameObject btnGoOn;

	public static UIMapState Instance
	{
		get;
		private set;
	}


	public static int UIModelLayer
	{
		get
		{
			return LayerMask.NameToLayer("UIModel");
		}
	}


	GameObject RecommendGunModel
	{
		get
		{
			return GlobalSettingManager.Instance.UIModel_RecommendGun;
		}
		set
		{
			GlobalSettingManager.Instance.UIModel_RecommendGun = value;
		}
	}

	void Awake()
	{
		// A second instance removes only this component, leaving its GameObject alive; the first
		// instance stays in Instance.
		if (Instance)
		{
			Destroy(this);
			return;
		}
		Instance = this;
	}

	public void Selected(int mode, int chapter, int level, int branch, bool unlock)
	{
		// Single throws if no chapter matches, or if not exactly one map has this unlock index and
		// branch.
		GameManager.CurrentPlayingGameMap = (mode == FSM_Enum.GameMode.Infinity ? GameMapDataBase.Instance.infinityChapterMaps : GameMapDataBase.Instance.chapterMaps).Single(kvp => kvp.Key.ToChapterValue() == chapter).Value.Single(gameMapModel => gameMapModel.UnLockIndex == level && gameMapModel.Branch == branch);
		StartCoroutine(refresh(unlock));
	}

	IEnumerator refresh(bool unlock)
	{
		yield return 0;//wait for gameObject.SetActive();
		btnGoOn._TweenAlpha(unlock, 0.25f);
		DestroyImmediate(RecommendGunModel);
		GunModel recommnedGun = ItemsDataBase.Instance.GetGunByPName(GameManager.CurrentPlayingGameMap.RecommendGunPName);
		var model = Resources.Load<GameObject>(recommnedGun.Setting.PrefabPath);
		// Null when the prefab path loads nothing, so the positioning block below is skipped.
		RecommendGunModel = model ? model.Instantiate() : null;
		if (RecommendGunModel)
		{
			var tf = RecommendGunModel.transform;
			tf.SetParent(goModel.transform);
			tf.localScale = Vector3.one * recommnedGun.Scale;
			tf.localPosition = Vector3.zero;
			var tfgun = tf.GetChild(0);
			tfgun.localPosition = Vector3.zero;
			// The first child is the gun itself, centred and turned -90 degrees about Y.
			tfgun.localRotation = Quaternion.Euler(Vector3.down * 90);
			RecommendGunModel.Set(UIModelLayer);
		}
		lbReward.text = GameManager.CurrentPlayingGameMap.Reward.ToString("N0");
		lbMission1.text = GameManager.CurrentPlayingGameMap.LocalizedMission1Description;
		lbMission2.text = GameManager.CurrentPlayingGameMap.LocalizedMission2Description;
		lbRecommendGun.text = recommnedGun.LocalizedName;
	}

	public int UnlockLevelOfChapter(int chapter)
	{
		int max = 0;
		GameMapDataBase.Instance.chapterMaps[chapter.ToChapterString()].ForEach(map =>
		{
			if (max < map.UnLockIndex)
			{
				max = map.UnLockIndex;
			}
		});
		int unlockIndex = GameManager.ChapterUnlockIndex[chapter.ToChapterString()].CurrentUnlockIndex;
		// Example: maps go up to unlock index 6 and CurrentUnlockIndex is 3, giving 4; at 6 it
		// stays 6.
		return unlockIndex < max ? unlockIndex + 1 : max;
	}

	public int BranchOfUnlockLevel(int chapter, int level)
	{
		// Only level 6 looks up a branch; every other level, and a failed lookup, returns branch
		// 0.
		if (level == 6)
		{
			try
			{
				return GameMapDataBase.Instance.chapterMaps[chapter.ToChapterString()].Single(map => map.UnLockIndex == level).Branch;
			}
			catch (Exception e)
			{
				DEBUG.LogError(e.Message, null);
			}
		}
		return 0;
	}
}
