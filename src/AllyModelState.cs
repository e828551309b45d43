/*
 * Drives the ally detail screen on top of the shared model-state base class. onInitialized loads
 * the ally list, and begin picks which ally to show before handing over to the base class. Draw,
 * Refresh and the upgrade, advance, purchase and equip handlers then act on the ally at the
 * current index. Upgrade stores which stat was pressed in _currentUpgradeParam, so that OnUpgrade,
 * run later as the purchase callback, knows which level to raise. Each change to the ally ends in
 * Refresh, which re-reads the model and updates labels, red dots and fades.
 */
using System;
using Mabinogi.Common;
using UnityEngine;
using belranex.UI;

public class AllyModelState : AbstractModelState {
	/// <summary>
	/// Values match the buttonId passed to Upgrade, starting at 1, so Damage is 1, Hp 2, Skill 3
	/// and Advance 4.
	/// </summary>
	public enum AllyParam {
		Damage = 1,
		Hp,
		Skill,
		Advance
	}

	/// <summary>
	/// Written by Upgrade before the cash purchase starts and read by OnUpgrade when the purchase
	/// calls back.
	/// </summary>
	private AllyParam _currentUpgradeParam;

	/// <summary>
	/// True while the player's level is below the unlock level and the ally has not been bought;
	/// computed in Refresh.
	/// </summary>
	private bool _isLocked;

	/// <summary>
	/// Filled by onInitialized; Amount and Current index into it, so it must be loaded before
	/// either is read.
	/// </summary>
	private AllyModel[] _allies;

	public AllyModelState() {
	}

	AllyModel Ally {
		get { return Current as AllyModel; }
	}

	protected override ItemTypes Type {
		get { return ItemTypes.Ally; }
	}

	protected override int Amount {
		get { return _allies.Length; }
	}

	protected override BaseItemModel Current {
		get { return _allies[index]; }
	}

	protected override void Draw() {
		// Loads the ally's UI prefab by appending _UI to the prefab path from its AI setting, and
		// returns without a model if either lookup fails.
		AISetting aiSetting = ItemsDataBase.Instance.GetAIData(Ally.ID) as AllySetting;

		if (aiSetting == null) {
			return;
		}

		GameObject uiRes = Resources.Load<GameObject>(aiSetting.PrefabPath + "_UI");

		if (!uiRes) {
			return;
		}

		// The asset is deactivated while it is cloned so the copy starts inactive; the copy is
		// placed and given its ally model before it is activated, and the asset is reactivated at
		// the end.
		uiRes.SetActive(false);

		CurrentModel = !uiRes ? null : GameObjectUtils.Instantiate(uiRes).transform;

		if (CurrentModel) {
			CurrentModel.SetParent(GoModel.transform);
			// Fixed placement inside GoModel: scaled 150 times, moved 250 units down and turned
			// 180 degrees about the Y axis.
			CurrentModel.localScale = new Vector3(150f, 150f, 150f);
			CurrentModel.localPosition = new Vector3(0f, -250f, 0f);
			CurrentModel.localRotation = Quaternion.Euler(Vector3.up * 180f);

			CurrentModel.gameObject.SetActive(true);
			CurrentModel.GetComponent<AgentAlly>().AllyComponent.AllyModel = Ally;
		}

		uiRes.SetActive(true);
	}

	protected override void OnShow() {
		if (CurrentModel) {
			// Moves the drawn model onto the UI model layer before the base show runs.
			Layer.Set(CurrentModel.gameObject, UIMapState.UIModelLayer);
		}
		base.OnShow();
	}

	protected override void OnHide() {
		base.OnHide();
		Ui.LblUnlockLevel.parent._TweenAlpha(false);
		Ui.EqipMark._TweenAlpha(false);
	}

	protected override void Refresh() {
		base.Refresh();

		// Example: at player level 5, an unbought ally with unlock level 10 is locked; once bought
		// it is unlocked at any level.
		_isLocked = GameManager.PlayerLevel < Ally.UnlockLevel && !Ally.IsPurchased;

		Ui.LblUnlockLevel.text = Localization.Format("lb-Lv", Ally.UnlockLevel);

		Ui.LblUnlockLevel.parent._TweenAlpha(_isLocked);

		// The three stat upgrade buttons and value labels show only for an ally that is bought and
		// unlocked.
		if (_isLocked || !Ally.IsPurchased) {
			Ui.SecondDetail.UpgradeBtn._TweenAlpha(false);
			Ui.SecondDetail.UpgradeValueLbl._TweenAlpha(false);
		
			Ui.ThirdDetail.UpgradeBtn._TweenAlpha(false);
			Ui.ThirdDetail.UpgradeValueLbl._TweenAlpha(false);

			Ui.FourthDetail.UpgradeBtn._TweenAlpha(false);
			Ui.FourthDetail.UpgradeValueLbl._TweenAlpha(false);
		} else {
			Ui.SecondDetail.UpgradeBtn._TweenAlpha(true);
			Ui.SecondDetail.UpgradeValueLbl._TweenAlpha(true);

			Ui.ThirdDetail.UpgradeBtn._TweenAlpha(true);
			Ui.ThirdDetail.UpgradeValueLbl._TweenAlpha(true);

			Ui.FourthDetail.UpgradeBtn._TweenAlpha(true);
			Ui.FourthDetail.UpgradeValueLbl._TweenAlpha(true);

			// A stat gets a red dot only while it is still at level 1 and the player is above
			// level 1.
			Ui.SecondDetail.SetReddot(Ally.CurrentDamageLevel == 1 && Ally.CurrentDamageLevel < GameManager.PlayerLevel);
			Ui.ThirdDetail.SetReddot(Ally.CurrentHPLevel == 1 && Ally.CurrentHPLevel < GameManager.PlayerLevel);
			Ui.FourthDetail.SetReddot(Ally.CurrentSkillLevel == 1 && Ally.CurrentSkillLevel < GameManager.PlayerLevel);
		}

		Ui.Evaluation.text = Ally.CurrentParam(AllyModel.Attributes.DPS).ToString("N0");
		Ui.Evaluation.parent._TweenAlpha(true);

		var upgradeAdvBtn = Ui.FragmentsProgress.transform.FindChild("Button");

		// A NextLevelFragments of zero or less is treated as the top advance level: the bar is
		// full, the label reads MAX and the advance button is hidden. Otherwise, with 3 of 10
		// fragments, the label reads 3/10, the bar 0.3, and a red dot shows once the count reaches
		// the cost.
		if (Ally.NextLevelFragments > 0) {
			Ui.FragmentsLbl.text = Ally.CurrentFragments + "/" + Ally.NextLevelFragments;
			Ui.FragmentsProgress.value = (float) Ally.CurrentFragments / (float) Ally.NextLevelFragments;
		
			UILocalize langLocalize = Ui.AdvancedBtnLbl.GetComponent<UILocalize>();

			// Toggling UILocalize re-applies its localized text, replacing any MAX text the other
			// branch wrote earlier.
			langLocalize.enabled = false;
			langLocalize.enabled = true;

			if (upgradeAdvBtn) {
				upgradeAdvBtn.gameObject.SetActive(true);
			}

			Ui.SetReddot(Ally.CurrentFragments >= Ally.NextLevelFragments);
		} else {
			Ui.FragmentsLbl.text = string.Empty;
			Ui.FragmentsProgress.value = 1.0f;
			Ui.AdvancedBtnLbl.text = "MAX";

			if (upgradeAdvBtn) {
				upgradeAdvBtn.gameObject.SetActive(false);
			}

			Ui.SetReddot(false);
		}

		RefreshAllyDetails();

		Ui.FirstDetail.SetSpecialDetail(
			string.Empty,
			Ally.LocalizedName,
			string.Empty,
			string.Empty,
			Ally.Setting.PrefabName.Trim(),
			Ally.CurrentAdvancedLevel,
			string.Empty);

		// Each stat row shows its level, its upgrade price, its current value and the gain from
		// the next level, computed as the next-level value minus the current one.
		Ui.SecondDetail.SetDetail(
			Ally.CurrentDamageLevel,
			Ally.CurrentDamageUpgradePrice,
			Ally.CurrentParam(AllyModel.Attributes.Damage),
			Ally.NextLevelParam(AllyModel.Attributes.Damage, 0) - Ally.CurrentParam(AllyModel.Attributes.Damage),
			new CompoDetailInfo.Format("N0", string.Empty),
			string.Empty);

		Ui.ThirdDetail.SetDetail(
			Ally.CurrentHPLevel,
			Ally.CurrentHPUpgradePrice,
			Ally.CurrentParam(AllyModel.Attributes.HP),
			Ally.NextLevelParam(AllyModel.Attributes.HP, 0) - Ally.CurrentParam(AllyModel.Attributes.HP),
			new CompoDetailInfo.Format("N0", string.Empty),
			string.Empty);

		// The skill row takes its number format from getAllySkillFormat and also shows the skill
		// description.
		Ui.FourthDetail.SetDetail(
			Ally.CurrentSkillLevel,
			Ally.CurrentSkillUpgradePrice,
			Ally.CurrentParam(AllyModel.Attributes.Skill),
			Ally.NextLevelParam(AllyModel.Attributes.Skill, 0) - Ally.CurrentParam(AllyModel.Attributes.Skill),
			new CompoDetailInfo.Format(getAllySkillFormat(), string.Empty),
			Ally.SkillDescription);

		// The equip mark shows when IdxEquiped is nonzero, the same test IsEquiped uses.
		Ui.EqipMark._TweenAlpha(Ally.IdxEquiped != 0);

		UIRoot.Broadcast("OnManualTrigger");
	}

	/// <summary>
	/// A skill with any positive ammo, attack or critical buff is shown as a percentage with two
	/// decimals (0.15 as about 15.00 %); any other skill is shown as a whole number with group
	/// separators.
	/// </summary>
	private string getAllySkillFormat() {
		var skillSetting = Ally.Setting.Skill;
		if (skillSetting.AmmoBuff > 0 || skillSetting.AttackBuff > 0 || skillSetting.CriticalBuff > 0) {
			return "P2";
		}
		return "N0";
	}

	/// <summary>
	/// Opens the fragment popup for the current ally and fills its three rows with level and price
	/// zero and the gain up to the next advance level; the skill row uses two fixed decimals.
	/// </summary>
	public override void ShowFragmentView() {
		UIManager.Instance.OpenPopPage(UIManager.Instance.FragmentViewPage);
		FragmentViewPage.Instance.ModelToView(Current);


		FragmentViewPage.Instance.DetailCompos[0].CompoDetail.SetDetail(0, 0,
			Ally.CurrentParam(AllyModel.Attributes.Damage), Ally.NextAdvanceLevelParam(AllyModel.Attributes.Damage) - Ally.CurrentParam(AllyModel.Attributes.Damage), 
			new CompoDetailInfo.Format("N0", string.Empty), string.Empty);
		FragmentViewPage.Instance.DetailCompos[1].CompoDetail.SetDetail(0, 0,
			Ally.CurrentParam(AllyModel.Attributes.HP), Ally.NextAdvanceLevelParam(AllyModel.Attributes.HP) - Ally.CurrentParam(AllyModel.Attributes.HP), 
			new CompoDetailInfo.Format("N0", string.Empty), string.Empty);
		FragmentViewPage.Instance.DetailCompos[2].CompoDetail.SetDetail(0, 0,
			Ally.CurrentParam(AllyModel.Attributes.Skill), Ally.NextAdvanceLevelParam(AllyModel.Attributes.Skill) - Ally.CurrentParam(AllyModel.Attributes.Skill), 
			new CompoDetailInfo.Format("F2", string.Empty), Ally.SkillDescription);
	}

	private void RefreshAllyDetails() {
		var minDamage = 0.0f;
		var maxDamage = 0.0f;
		var minHp = 0.0f;
		var maxHp = 0.0f;

		GameManager.MaxMinValueOfAlly(ref minDamage, ref maxDamage, ref minHp, ref maxHp);
	}

	/// <summary>
	/// Each stat asks for a cash purchase with OnUpgrade as the callback while its level is below
	/// MaxUpgradeLevel. Advance goes straight to OnAdvance without a purchase, and a capped stat or
	/// advance level calls HighestLevel. An id outside 1 to 4 does nothing, but it still overwrites
	/// the stored param.
	/// </summary>
	public override void Upgrade(int buttonId) {
		_currentUpgradeParam = (AllyParam) buttonId;

		switch (_currentUpgradeParam) {
			case AllyParam.Damage:
				if (Ally.CurrentDamageLevel < Ally.MaxUpgradeLevel) {
					GameManager.PurchaseActionWithCash(Ally.CurrentDamageUpgradePrice, OnUpgrade);
				} else {
					HighestLevel();
				}
				break;
			case AllyParam.Hp:
				if (Ally.CurrentHPLevel < Ally.MaxUpgradeLevel) {
					GameManager.PurchaseActionWithCash(Ally.CurrentHPUpgradePrice, OnUpgrade);
				} else {
					HighestLevel();
				}
				break;
			case AllyParam.Skill:
				if (Ally.CurrentSkillLevel < Ally.MaxUpgradeLevel) {
					GameManager.PurchaseActionWithCash(Ally.CurrentSkillUpgradePrice, OnUpgrade);
				} else {
					HighestLevel();
				}
				break;
			case AllyParam.Advance:
				if (Ally.CurrentAdvancedLevel < Ally.MaxAdvancedLevel) {
					OnAdvance();
				} else {
					HighestLevel();
				}
				break;
		}
	}

	protected override void OnUpgrade() {
		// Plays the effect on the matching row and raises that level by one; for Advance no level
		// changes here, but the refreshes below still run.
		switch (_currentUpgradeParam) {
			case AllyParam.Damage:
				UIModelState.Instance.SecondDetail.ShowEffect();
				Ally.CurrentDamageLevel += 1;
				break;
			case AllyParam.Hp:
				UIModelState.Instance.ThirdDetail.ShowEffect();
				Ally.CurrentHPLevel += 1;
				break;
			case AllyParam.Skill:
				UIModelState.Instance.FourthDetail.ShowEffect();
				Ally.CurrentSkillLevel += 1;
				break;
		}

		// Refresh runs first so the ally view is current, then the warehouse dots are recomputed
		// and the warehouse page is flagged to redraw its dots.
		Refresh();
		ReddotManager.Instance.RefreshWarehouseDots(false);
		UIManager.Instance.WarehouseViewPage.NeedRefreshDot = true;
		Ui.ModelsSlider.RefreshReddot();
	}

	protected override void OnPurchase() {
		// Marks the ally bought, counts one toward the main ally mission, refreshes the view and
		// slider dots, shows the new-ally popup and then lets the base class finish.
		Ally.IsPurchased = true;

		MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.Ally, 1);

		Refresh();
		Ui.ModelsSlider.RefreshReddot();

		UIDropDown.ShowGetNewAlly(Ally);

		base.OnPurchase();
	}

	protected override void OnAdvance() {
		// Advancing spends exactly NextLevelFragments: with 12 fragments and a cost of 10, two
		// remain and the advance level rises by one. Nothing happens when the cost is zero or
		// less.
		if (Ally.NextLevelFragments > 0) {
			if (Ally.CurrentFragments >= Ally.NextLevelFragments) {
				UIModelState.Instance.OnAdvance();
				Ally.CurrentFragments -= Ally.NextLevelFragments;
				Ally.CurrentAdvancedLevel += 1;

				ReddotManager.Instance.RefreshWarehouseDots(false);
				UIManager.Instance.WarehouseViewPage.NeedRefreshDot = true;

				Refresh();
				Ui.ModelsSlider.RefreshReddot();
			} else {
				NotEnoughFragment();
			}
		}
	}

	/// <summary>
	/// Kept in player prefs; begin treats zero as none and otherwise reads the equipped-allies
	/// array at this value minus one.
	/// </summary>
	int lastEquipedIdx {
		get { 
			return xDataPrefs.Get<int>("LastEquipedIdx"); 
		}
		set {
			xDataPrefs.Set("LastEquipedIdx", value);
		}
	}

	public override void Equip(bool isEquiped, AllySlot slot = AllySlot.Null) {
		// Acts only when the request changes state: equip when not equipped, or unequip when
		// equipped. A repeated request does nothing.
		if ((Ally.IdxEquiped == 0) == isEquiped) {
			lastEquipedIdx = ItemsDataBase.Instance.Equip(Ally, isEquiped, slot);
			Refresh();
			// Equipping enables button 2 through enableEquipedButton; unequipping enables button
			// 3.
			if (isEquiped) {
				enableEquipedButton();
			} else {
				Ui.EnableButton(3);
			}
		}
	}

	protected override bool IsEquiped() {
		return Ally.IdxEquiped != 0;
	}

	protected override bool IsPurchased() {
		return Ally.IsPurchased;
	}

	public override void onInitialized() {
		// Outside play mode neither the base setup nor the ally list load runs.
		if (Application.isPlaying) {
	    	base.onInitialized();

			_allies = ItemsDataBase.Instance.GetAllAllies();
		}
	}

	public override void begin() {
		// Registers as the active state before the index is chosen and base.begin runs.
		UIModelState.Instance.CurrentModelState = this;

		// The index is chosen in this order: an explicit SetIndex of zero or more, then the saved
		// last-equipped slot, then the first non-null equipped slot, and 0 when nothing is
		// equipped. Example: equipped slots [null, B] and no saved slot give the index of B in
		// _allies.
		if (ModelStateManager.Instance.SetIndex >= 0) {
			index = ModelStateManager.Instance.SetIndex;
		} else if (lastEquipedIdx != 0) {
			index = Array.IndexOf(_allies, ItemsDataBase.Instance.GetEquipedAllies()[lastEquipedIdx - 1]);
		} else {
			int idx = -1;

			AllyModel[] equipedAllies = ItemsDataBase.Instance.GetEquipedAllies();

			for (int i = 0; i < equipedAllies.Length; i++) {
				if (equipedAllies[i] != null) {
					idx = i;
					break;
				}
			}

			index = idx == -1 ? 0 : Array.IndexOf(_allies, ItemsDataBase.Instance.GetEquipedAllies()[idx]);
		}

		base.begin();
	}

	protected override void enableEquipedButton() {
		Ui.EnableButton(2);
	}

	public override void RefreshModelView() {
		Refresh();
	}
}
