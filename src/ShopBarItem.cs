/*
 * Drives a top-bar HUD showing cash, diamonds, stamina, experience and level, plus a timed
 * gift-pack button. Update polls the game state every frame and writes it through private
 * properties that react only to changes, playing a sound for cash, diamonds and stamina and
 * starting tweens through the Refresh methods. RefreshExp animates level by level, re-entering
 * itself until the shown level matches the player's. OnLevelUp and Update together advance a saved
 * gift type and timestamp that decide whether the gift button shows and what countdown it
 * displays.
 */
using UnityEngine;
using System;
using belranex.UI;

public class ShopBarItem : MonoBehaviour {
	public GameObject Cash;
	public GameObject Diamond;
    public GameObject Stamina;
	public GameObject Exp;
	public GameObject ExpLabel;
	public GameObject GiftbagButton;
	public UILabel GiftTimeLabel;
    public GameObject ActionProgress;
	
	public UILabel LevelLabel;
	public UILabel StaminaLabel;
    public UILabel MaxStaminaLabel;

	public AudioClip CashChangeAudio;
	public AudioClip DiamondChangeAudio;
	public AudioClip StaminaChangeAudio;

    public GameObject MainItem;
    public GameObject OtherItem;
	
	/// <summary>
	/// Last values shown by the bar. Start writes these fields directly so the first display plays
	/// no sound.
	/// </summary>
	private uint _currentCash = 0;
	private uint _currentDiamond = 0;
	private int _currentStamina = 0;
    private uint _currentExp = 0;
    private uint _currentLevel = 0;

    public UIWidget MessageWidget;

    public UIWidget GonggaoWidget;

	public void OnDailyRewardClick(){
		UIManager.Instance.OpenPopPage(UIManager.Instance.dailyPopPage);
		UIManager.Instance.dailyPopPage.showDailyItems();
	}
    public void OnBtnShopClick() {
        UIManager.Instance.TranslatePage(UIManager.Instance.CurrentViewPage, UIManager.Instance.IapViewPage);
    }

	public void OnBtnSettingClick(){
        UIManager.Instance.OpenPopPage(UIManager.Instance.SettingViewPage);
	}
	public void OnBtnGiftbagClick(){
        UIPopup.ShowGiftBag();
        PluginController.Instance.logEventWithSingleParam("Sale_Pack", "SalePackage", "Detail", "Click");
    }

    public void OnBtnBackClick() {
        UIManager.Instance.BackPage();
    }

	/// <summary>
	/// Setters act only on a real change, so the per-frame assignments in Update play the sound and
	/// restart the tween once per change.
	/// </summary>
	private uint CurrentCash{
		get{
			return _currentCash;
		}
		set{
            if (_currentCash != value){
				_currentCash = value;
				AudioController.Instance.PlayAudioEffect(CashChangeAudio);
				Refresh(true); 
			}
		}
	}
	
	private uint CurrentDiamond{
		get{
			return _currentDiamond;
		}
		set{
			if(_currentDiamond != value){
				_currentDiamond = value;
				AudioController.Instance.PlayAudioEffect(DiamondChangeAudio);
				Refresh(true);
			}
		}
	}
	
	private int CurrentStamina{
		get{
			return _currentStamina;
		}
		set{
			if(_currentStamina != value){
				_currentStamina = value;
				AudioController.Instance.PlayAudioEffect(StaminaChangeAudio);
                RefreshStamina(true);
			}
		}
	}

    private uint CurrentExp{
        get{
            return _currentExp;
        }
        set {
            if (_currentExp != value) {
                _currentExp = value;
                RefreshExp(true);
            }
        }
    }

    /// <summary>
    /// Unlike the others, this setter has no change check and rewrites the level label on every
    /// assignment.
    /// </summary>
    private uint CurrentLevel {
        get {
            return _currentLevel;
        }
        set {
            _currentLevel = value;
            LevelLabel.text = Localization.Format("lb-Lv", _currentLevel);
        }
    }

    void Refresh(bool tween)
    {
		// Cash and diamonds share one refresh, so a change in either restarts both counters; 0 is
		// passed when no tween is wanted.
		var time = tween ? 10 : 0;
		
		TweenLong.Begin(Cash, time, CurrentCash);
		TweenLong.Begin(Diamond, time, CurrentDiamond);
    }
    void RefreshStamina(bool tween)
    {
        var time = tween ? 1 : 0;
        TweenLong.Begin(Stamina, time, CurrentStamina);
        MaxStaminaLabel.text = "/" + ActionManager.CurrentMaxStamina;

        var normalTime = tween ? 1 : 0.0f;
        float progress;
        // Stamina at or above the maximum shows a full bar; otherwise the bar is the fraction,
        // e.g. 30 of 60 gives 0.5.
        if (CurrentStamina >= ActionManager.CurrentMaxStamina)
            progress = 1;
        else
            progress = (float)CurrentStamina / (float)ActionManager.CurrentMaxStamina;
        TweenProgress.Begin(ActionProgress, normalTime, progress);
    }

    /// <summary>
    /// Shows experience within CurrentLevel, which may lag the player's level. If the shown level
    /// is behind, the bar fills, then the level steps up, the bar resets to 0 and the method runs
    /// again; if ahead, the bar empties and the level steps down with the bar set full. With tween
    /// false the steps recurse at once. E.g. shown level 3 and player level 5: level 3 fills, level
    /// 4 fills, then level 5 shows (CurrentExp minus level 5's start) over level 5's span.
    /// </summary>
    void RefreshExp(bool tween)
    {
        uint currentExp, toExp;
        float progress;
        uint exp;
        // Nothing is recalculated while the experience bar is inactive in the hierarchy.
        if(Exp.activeInHierarchy)
        {
            currentExp = GameManager.CalculateExp(CurrentLevel);
            toExp = GameManager.CalculateExp(CurrentLevel+1);
            if (CurrentLevel == GameManager.PlayerLevel) {
                progress = (CurrentExp - currentExp) / ((float)(toExp - currentExp));
                exp = CurrentExp - currentExp;
            } else if (CurrentLevel < GameManager.PlayerLevel) {
                progress = 1f;
                exp = toExp - currentExp;
            } else {
                progress = 0;
                exp = 0;
            }

            var time = tween ? 1 : 0.0f;
            var t = TweenProgress.Begin(Exp, time, progress);
            // The label shows the tweened in-level experience, then a slash and the level's span,
            // e.g. 250/1,000.
            TweenLong.Begin(ExpLabel, time, exp, "{0:N0}/" + string.Format("{0:N0}", (toExp - currentExp)));

            // onFinished is cleared before adding, so only one level step is queued per tween.
            if (CurrentLevel < GameManager.PlayerLevel) {
                if(tween)
                {
                    t.onFinished.Clear();
                    EventDelegate.Add(t.onFinished, () => {
                        CurrentLevel += 1;
                        t.value = 0;
                        RefreshExp(true);
                    });
                }
                else
                {
                    CurrentLevel += 1;
                    t.value = 0;
                    RefreshExp(false);
                }
                
            } else if (CurrentLevel > GameManager.PlayerLevel) {
                if(tween)
                {
                    t.onFinished.Clear();
                    EventDelegate.Add(t.onFinished, () => {
                        CurrentLevel -= 1;
                        t.value = 1;
                        RefreshExp(true);
                    });
                }
                else
                {
                    CurrentLevel -= 1;
                    t.value = 1;
                    RefreshExp(false);
                }
            }else{
                // At the player's level no further step is queued, so any earlier callbacks are
                // cleared.
                t.onFinished.Clear();
            }
        }
    }
    // Use this for initialization
	public void Start () {
        // Backing fields are set directly so startup shows values without sounds. CurrentLevel
        // goes through its setter so the level label is filled.
        _currentCash = GameManager.PlayerCash;
        _currentDiamond = GameManager.PlayerDiamond;
		Refresh(false);

        _currentStamina = ActionManager.Instance.GetCurrentStamine();
        RefreshStamina(false);

        CurrentLevel = GameManager.PlayerLevel;
        _currentExp = GameManager.PlayerExp;
        RefreshExp(false);
		
		GiftbagButton.SetActive(false);
        Messenger.AddListener("Player_LevelUP", OnLevelUp);
        // Run once at startup so the gift state is evaluated before any level-up event.
        OnLevelUp();

        Messenger.AddListener("FPSUILocalization", OnLocalize);
    }

    void OnLocalize() {
        LevelLabel.text = Localization.Format("lb-Lv", _currentLevel);
    }

    /// <summary>
    /// Advances the gift type from level thresholds: 0 to 1 at level 3, 1 to 2 at level 8, and 2 to
    /// 3 at level 15, each stamping the current time. The checks cascade, so type 0 at level 10
    /// ends as type 2 in one call. Type 3 becomes 4 once its window has passed, and types above 3
    /// hide the button.
    /// </summary>
    void OnLevelUp() {
        uint level = GameManager.PlayerLevel;
        int type = GameManager.GiftType;
        long time = GameManager.GiftTime;
        if (type > 3) {
            GiftbagButton.SetActive(false);
        }
        else {
            if (type == 0) {
                // Below level 3 the time stays 0, which lies far outside the window and so hides
                // the button.
                time = 0;
                if (level >= 3) {
                    type = 1;
                    time = DateTime.UtcNow.Ticks;
                }
            }

            if (type == 1 && level >= 8) {
                type = 2;
                time = DateTime.UtcNow.Ticks;
            }

            if (type == 2 && level >= 15) {
                type = 3;
                time = DateTime.UtcNow.Ticks;
            }

            if (type == 3) {
                // 1728000000000 ticks equal 172800 seconds, the same window the countdown in
                // Update uses.
                if (DateTime.UtcNow.Ticks - time > 1728000000000L) {
                    type = 4;
                }
            }

            GameManager.GiftType = type;
            GameManager.GiftTime = time;

            GiftbagButton.SetActive(DateTime.UtcNow.Ticks - time <= 1728000000000L);
        }
    }

	public void ChargeStamina(){
        ActionManager.Instance.ShowPurchaseStamina();
	}

	// Update is called once per frame
	public void Update () {
        CurrentCash = GameManager.PlayerCash;
        CurrentDiamond = GameManager.PlayerDiamond;
        CurrentExp = GameManager.PlayerExp;
        CurrentStamina = ActionManager.Instance.GetCurrentStamine();

        // Every 60th frame, for types below 4: buying the current pack zeroes GiftTime, so the
        // window counts as expired and the button hides.
        if (Time.frameCount % 60 == 0 && GameManager.GiftType < 4) {
            if (AlreadyBuyGiftbag(GameManager.GiftType)) {
                GameManager.GiftTime = 0;
            }

            if (DateTime.UtcNow.Ticks - GameManager.GiftTime > 1728000000000L) {
                if (GiftbagButton.activeSelf) {
                    GiftbagButton.SetActive(false);
                }
            }else {
                if (!GiftbagButton.activeSelf) {
                    GiftbagButton.SetActive(true);
                }
            }
        }
        if (Time.frameCount % 60 == 0 && GiftbagButton.activeSelf) {
            // Remaining seconds of the 172800-second window are clamped at 0 and shown as
            // hours:minutes, e.g. 3700 seconds elapsed leaves 169100 and shows (46:58).
            long seconds = 172800L - (DateTime.UtcNow.Ticks - GameManager.GiftTime) / 10000000;
            if (seconds < 0) seconds = 0;
            GiftTimeLabel.text = "("+ (seconds / 3600).ToString("00") + ":" + (seconds % 3600 / 60).ToString("00") + ")";
        }
    }

    /// <summary>
    /// Types 1 to 3 count as bought when any of their listed guns is purchased; every other type
    /// returns false.
    /// </summary>
    bool AlreadyBuyGiftbag(int giftType) {
        bool isBought = false;
        switch (giftType) {
            case 1:
                GunModel gun1 = ItemsDataBase.Instance.GetGunByPName("zhuqiang06");
                isBought = gun1.IsPurchased;
                break;
            case 2:
                GunModel gun2_1 = ItemsDataBase.Instance.GetGunByPName("zhuqiang09");
                GunModel gun2_2 = ItemsDataBase.Instance.GetGunByPName("fuqiang02");
                isBought = gun2_1.IsPurchased || gun2_2.IsPurchased;
                break;
            case 3:
                GunModel gun3_1 = ItemsDataBase.Instance.GetGunByPName("zhuqiang13");
                GunModel gun3_2 = ItemsDataBase.Instance.GetGunByPName("fuqiang05");
                isBought = gun3_1.IsPurchased || gun3_2.IsPurchased;
                break;
            case 4:
                break;
            case 5:
                break;
            default:
                break;
        }

        return isBought;
    }
    /// <summary>
    /// Test helpers that add fixed experience with an empty completion callback.
    /// </summary>
    public void TestAdd100Exp() {
        GameManager.PlusPlayerExp(100, () => {
        });
    }
    public void TestAdd1000Exp() {
        GameManager.PlusPlayerExp(1000, () => {
        });
    }

    public void ShowUserDetail() {
        UIManager.Instance.LeaderboardDetailInfo.SetLocalUserInfo();
        UIManager.Instance.OpenPopPage(UIManager.Instance.LeaderboardDetailInfo);
    }
}
