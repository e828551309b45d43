/*
 * Queued popup system. Static Show and Start methods enqueue Task records. The single UIPopup
 * instance's Update takes one task at a time, and only when no popup and no gift bag is open. It
 * turns the task type into the set of active panels, labels and buttons, then tweens the dialog
 * in. onOK, onCancel and onDone tween it out, pass the result to the task's callback, and reset
 * everything through init(false), which also clears the current task so the next one can show.
 * Activity indicators use their own tween and are closed by StopActivityIndicator. Gift bags go to
 * UIGiftbag and hold the queue until closeGiftbag.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using belranex.UI;
using UnityEngine;


namespace belranex.UI
{

    /// <summary>
    /// Polls one registered function every _frameCount frames and cancels the current popup when it
    /// returns true. The state is static, so there is only one registration: a new Register
    /// replaces the old one, and clear() removes it when a popup closes.
    /// </summary>
    public class UIPopupEntity : MonoBehaviour
    {
        const int DEFAULT_FRAME_COUNT = 30;

        static Func<bool> _func;
        static int _frameCount;
        
        public static void Register(Func<bool> func, int frameCount = DEFAULT_FRAME_COUNT)
        {
            _func = func;
            _frameCount = frameCount;
        }

        public static void Unregister()
        {
            _func = null;
            _frameCount = 0;
        }

        void Update()
        {
            // After Unregister the count is zero, which stops polling and avoids a modulo by zero.
            if (_frameCount <= 0) return;
            // With the default of 30, the function runs on frames 0, 30, 60 and so on, about twice
            // a second at 60 fps.
            if (Time.frameCount % _frameCount == 0 && _func != null && _func())
            {
                UIPopup.instance.onCancel();
            }
        }
    }

    public class UIPopup : MonoBehaviour
    {
        /// <summary>
        /// Values are grouped in blocks starting at 11, 21 and 31. The close handlers test type
        /// &gt; ActivityIndicator, so only Undefined and ActivityIndicator are excluded from
        /// closing by button.
        /// </summary>
        public enum Type
        {
            Undefined = 0,
            ActivityIndicator,
            Message,
            Alert,
            NotEnoughPower = 11,
            PowerIsFull,
            MissionIsHard,
            LevelUp,
            EquipNow,
            FreeReward,
            Trial = 21,
            TrialSale,
            NormalSale,
            SpecialSale,
            SalePackage,
            SaleItems,
            NotEnoughCoinsEnoughDiamonds = 31,
            NotEnoughCoinsNotEnoughDiamonds,
            NotEnoughLevelEnoughDiamonds,
            NotEnoughLevelNotEnoughDiamonds,
            NotEnoughDiamonds,
            Revive,
            Giftbag,
            IAP,
        }
        public GameObject Popup;
        public GameObject BG;
        public GameObject AI;
        public GameObject MA;
        public GameObject goMA;
        public GameObject goTitle;
        public GameObject btnOK;
        public GameObject btnCancel;
        public GameObject btnMoreGames;
        public UISprite maSprite;
        public UILabel lbTitle;
        public UILabel lbOK;
        public UILabel msg_ActivityIndicator;
        public UILabel msg_center;
        public UILabel msg_bottom;
        public UILabel msg_MissionIsHard;
        public UILabel msg_LevelUp;
        public UILabel msg_revive;
        public UILabel label_LevelUp_Level;
        public UILabel label_LevelUp_Unlock;
        public UILabel label_IAP_Price;
        public UISprite sprite_MissionIsHard;
        public UISprite sprite_LevelUp;
        public UISprite sprite_IAP;
        public UISprite sprite_rewardItem;
        public GameObject rewardItemGroup;
        public UILabel label_FreeReward_coin;
        public UILabel label_FreeReward_diamond;
        public UILabel label_FreeReward_itemAmount;
        public GameObject styleCenter;
        public GameObject styleBottom;
        public GameObject styleMissingIsHard;
        public GameObject styleLevelUp;
        public GameObject styleRevive;
        public GameObject styleFreeReward;
        public GameObject goPower;
        public GameObject goCoins;
        public GameObject goDiamonds;
        public GameObject goLevel;
        public GameObject goIAP;

        /// <summary>
        /// Assigned in Awake. StopActivityIndicator and closeGiftbag use it without a check;
        /// KillAll checks it first.
        /// </summary>
        public static UIPopup instance;

        /// <summary>
        /// Restores the default layout (dialog at y = -180, OK button at the origin, background
        /// 560×377), empties every label and sets sprite names to a single space. It also drops any
        /// UIPopupEntity poll and sets task to null, which lets Update show the next queued
        /// request.
        /// </summary>
        void clear()
        {
            setPosition(goMA, 0f, -180f, 0f);
            setPosition(btnOK, Vector3.zero);
            maSprite.width = 560;
            maSprite.height = 377;

            msg_ActivityIndicator.text = string.Empty;
            msg_center.text = string.Empty;
            msg_bottom.text = string.Empty;
            msg_MissionIsHard.text = string.Empty;
            msg_LevelUp.text = string.Empty;
            msg_revive.text = string.Empty;
            label_LevelUp_Level.text = string.Empty;
            label_LevelUp_Unlock.text = string.Empty;
            label_IAP_Price.text = string.Empty;
            sprite_MissionIsHard.spriteName = " ";
            sprite_LevelUp.spriteName = " ";
            sprite_IAP.spriteName = " ";
            sprite_rewardItem.spriteName = " ";
            sprite_LevelUp.gameObject.SetActive(false);
            

            UIPopupEntity.Unregister();
            task = null;
        }

        /// <summary>
        /// Sets every panel, style and button to the same active state, then clears. init(false) is
        /// the shared close path after every popup.
        /// </summary>
        void init(bool show)
        {
            Popup.SetActive(show);
            BG.SetActive(show);
            AI.SetActive(show);
            MA.SetActive(show);
            goTitle.SetActive(show);
            btnOK.SetActive(show);
            btnCancel.SetActive(show);
            btnMoreGames.SetActive(show);
            styleCenter.SetActive(show);
            styleBottom.SetActive(show);
            styleMissingIsHard.SetActive(show);
            styleLevelUp.SetActive(show);
            styleRevive.SetActive(show);
            styleFreeReward.SetActive(show);
            goPower.SetActive(show);
            goCoins.SetActive(show);
            goDiamonds.SetActive(show);
            goLevel.SetActive(show);
            goIAP.SetActive(show);
            rewardItemGroup.SetActive(show);
            clear();
        }

        void Awake()
        {
            // Assigns the instance before marking it to survive scene loads, so the popup and its
            // queue persist across scenes.
            DontDestroyOnLoad(instance = this);
            if (Application.isPlaying)
            {
                Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
            }
            // Gets or adds the tween component on each animated root and initialises it, before
            // Start hides everything.
            tweenAI = AI.GetComponent<UITweenSpecial>();
            if (tweenAI == null) tweenAI = AI.AddComponent<UITweenSpecial>();
            tweenAI.Initialize();
            tweenMA = MA.GetComponent<UITweenSpecial>();
            if (tweenMA == null) tweenMA = MA.AddComponent<UITweenSpecial>();
            tweenMA.Initialize();
        }

        // Use this for initialization
        void Start()
        {
            init(false);
        }

        private UITweenSpecial tweenAI;

        private UITweenSpecial tweenMA;

        /// <summary>
        /// One queued popup request. Fields that a type does not use stay at their defaults.
        /// </summary>
        private class Task
        {
            public Type type;
            public string title;
            public string msg;
            public Action<UIPopupResult> callback;
            public int RewardCoins;
            public int RewardDiamonds;
            public int RewardItemCount;
            public string rewardSprite;
            public int? idx;

            public void Finish(UIPopupResult result)
            {
                // A request with no callback closes silently.
                if (callback != null) callback(result);
            }
        }

        /// <summary>
        /// Static, so requests can be queued before an instance exists. They wait until an
        /// instance's Update runs.
        /// </summary>
        static Queue<Task> taskQueue = new Queue<Task>();
        /// <summary>
        /// The popup now on screen; null means the slot is free.
        /// </summary>
        Task task;
        /// <summary>
        /// Non-null while a gift bag is open. It blocks the queue separately from task.
        /// </summary>
        Task GiftBagTask;

        void Update()
        {
            // At most one request is dequeued per frame, and only while neither slot is in use.
            if (task == null && taskQueue.Count > 0 && GiftBagTask == null)
            {
                var task = taskQueue.Dequeue();
                var type = task.type;
                // A missing title falls back to "lb-title-Popup". Title and message are treated as
                // localization keys.
                var title = Localization.Get(!string.IsNullOrEmpty(task.title) ? task.title : "lb-title-Popup");
                var msg = Localization.Get(!string.IsNullOrEmpty(task.msg) ? task.msg : string.Empty);
                
                // A gift bag request never becomes this.task, so the OK, Cancel and Done handlers
                // do not apply to it. Only closeGiftbag frees the queue again.
                if(type == Type.Giftbag)
                {
                    GiftBagTask = task;
                    UIGiftbag.Instance.ShowGifbag(task.idx);
                    return;
                }

                this.task = task;
                Popup.SetActive(true);
                BG.SetActive(true);
                // The indicator shows only Popup, BG and AI. The early return leaves MA hidden and
                // skips tweenMA.
                if (type == Type.ActivityIndicator)
                {
                    msg_ActivityIndicator.text = msg;
                    AI.SetActive(true);
                    tweenAI.Play(true, () => { });
                    return;
                }
                else
                {
                    // This switch chooses the title and OK label. Sale types set neither,
                    // FreeReward and IAP use fixed titles, and every other type uses the task's
                    // title.
                    switch (type)
                    {
                        case Type.SpecialSale:
                        case Type.SalePackage:
                        case Type.SaleItems:
                            break;
                        case Type.FreeReward:
                            lbTitle.text = Localization.Get("title-congrats");
                            goTitle.SetActive(true);
                            lbOK.text = Localization.Get("btn-popup-ok");
                            btnOK.SetActive(true);
                            break;
                        case Type.IAP:                            
                            lbTitle.text = Localization.Get("title-iap");
                            goTitle.SetActive(true);
                            lbOK.text = Localization.Get("btn-popup-buy");
                            btnOK.SetActive(true);
                            break;
                        default:
                            lbTitle.text = title;
                            goTitle.SetActive(true);
                            lbOK.text = Localization.Get("btn-popup-ok");
                            btnOK.SetActive(true);
                            break;
                    }
                    // Cancel stays visible unless a case sets this. Message, PowerIsFull and
                    // LevelUp hide it; Alert and EquipNow keep it.
                    bool needHideCancel = false;
                    switch (type)
                    {
                        case Type.Message:
                        case Type.Alert:
                        case Type.EquipNow:
                            needHideCancel = type == Type.Message;
                            styleCenter.SetActive(true);
                            msg_center.text = msg;
                            break;
                        case Type.Revive:
                            styleRevive.SetActive(true);
                            msg_revive.text = msg;
                            break;
                        case Type.NotEnoughPower:
                            styleBottom.SetActive(true);
                            goPower.SetActive(true);
                            // Overrides the "ok" label chosen by the first switch, so the order of
                            // the two switches matters.
                            lbOK.text = Localization.Get("btn-popup-buy");

                            // Registered with the default 30-frame interval. It always returns
                            // false, so it only refreshes the text and never auto-cancels. At full
                            // stamina it shows msg-PowerIsFull; otherwise it shows a countdown,
                            // e.g. 125 seconds left gives 2 minutes and 5 seconds.
                            UIPopupEntity.Register(() =>
                            {
                                if (ActionManager.Instance.Stamina >= ActionManager.CurrentMaxStamina)
                                {
                                    msg_bottom.text = Localization.Get("msg-PowerIsFull") + "\n" + msg;
                                }
                                else
                                {
                                    // The cast comes before the division, so fractional seconds
                                    // are dropped.
                                    var minutes = (int)ActionManager.Instance.SecondsLeft / 60;
                                    var seconds = (int)ActionManager.Instance.SecondsLeft % 60;
                                    var time_left = string.Format(Localization.Get("msg-stamina-time-left"), minutes, seconds);
                                    msg_bottom.text = time_left + "\n" + msg;
                                }
                                return false;
                            });
                            break;
                        case Type.PowerIsFull:
                        case Type.NotEnoughCoinsEnoughDiamonds:
                        case Type.NotEnoughCoinsNotEnoughDiamonds:
                        case Type.NotEnoughLevelEnoughDiamonds:
                        case Type.NotEnoughLevelNotEnoughDiamonds:
                        case Type.NotEnoughDiamonds:
                            styleBottom.SetActive(true);
                            msg_bottom.text = msg;
                            // Chooses which cost icon group appears. Three of the types share the
                            // diamonds group.
                            switch (type)
                            {
                                case Type.PowerIsFull:
                                    goPower.SetActive(true);
                                    needHideCancel = true; // very special case
                                    break;
                                case Type.NotEnoughCoinsEnoughDiamonds:
                                    goCoins.SetActive(true);
                                    break;
                                case Type.NotEnoughCoinsNotEnoughDiamonds:
                                case Type.NotEnoughLevelNotEnoughDiamonds:
                                case Type.NotEnoughDiamonds:
                                    goDiamonds.SetActive(true);
                                    break;
                                case Type.NotEnoughLevelEnoughDiamonds:
                                    goLevel.SetActive(true);
                                    break;
                            }
                            break;
                        case Type.MissionIsHard:
                            styleMissingIsHard.SetActive(true);
                            // For this type msg is a gun PName, not display text: it is used both
                            // to look up the gun's name and as the sprite name.
                            msg_MissionIsHard.text = ItemsDataBase.Instance.GetGunByPName(msg).LocalizedName;
                            sprite_MissionIsHard.spriteName = msg;
                            // Moves OK 110 units right; clear() puts it back when the popup
                            // closes.
                            setPosition(btnOK, 110f, 0f, 0f);
                            lbOK.text = Localization.Get("btn-popup-buy");
                            break;
                        case Type.LevelUp:
                            needHideCancel = true;
                            styleLevelUp.SetActive(true);
                            msg_LevelUp.text = msg;
                            label_LevelUp_Level.text = Localization.Format("desc-LevelUp", GameManager.PlayerLevel.ToString());
                            var match = ItemsDataBase.Instance.GetUnlockedGunOfPlayerLevel();
                            if (match != null && !match.IsPurchased) // 已解锁但未购买指定枪
                            {
                                label_LevelUp_Unlock.text = match.LocalizedName;
                                sprite_LevelUp.spriteName = match.PName;
                                sprite_LevelUp.MakePixelPerfect();
                                sprite_LevelUp.gameObject.SetActive(true);
                            }
                            // Finds a named child under the level-up panel and writes a number
                            // with group separators into its label. A missing child or label is
                            // skipped silently. Here it shows the stamina cap before and after the
                            // level-up.
                            var setup = new Action<string, int>((n, v) =>
                            {
                                var t = styleLevelUp.transform;
                                var c = t.FindChildByName(n);
                                if (c)
                                {
                                    var l = c.GetComponent<UILabel>();
                                    if (l)
                                    {
                                        l.text = v.ToString("N0");
                                    }
                                }
                            });
                            setup("power1", ActionManager.LastMaxStamina);
                            setup("power2", ActionManager.CurrentMaxStamina);
                            break;
                        case Type.FreeReward:
                            styleFreeReward.SetActive(true);
                            label_FreeReward_coin.text = task.RewardCoins.ToString();
                            label_FreeReward_diamond.text = task.RewardDiamonds.ToString();
                            // A null or empty sprite hides the item group. Otherwise the amount
                            // shows as "x" plus the count, e.g. 1500 gives "x1,500".
                            if (task.rewardSprite == null || task.rewardSprite.Equals(string.Empty))
                            {
                                rewardItemGroup.SetActive(false);
                                label_FreeReward_itemAmount.text = string.Empty;
                            }
                            else
                            {
                                rewardItemGroup.SetActive(true);
                                var itemAmount = task.RewardItemCount;
                                label_FreeReward_itemAmount.text = "x" + itemAmount.ToString("N0");
                                sprite_rewardItem.spriteName = task.rewardSprite;
                            }
                            break;
                        // These types add no style panel in this switch.
                        case Type.Trial:
                        case Type.TrialSale:
                        case Type.NormalSale:
                            break;
                        case Type.SpecialSale:
                            break;
                        case Type.SalePackage:
                            break;
                        case Type.SaleItems:
                            break;
                        case Type.IAP:

                            styleBottom.SetActive(true);
                            // For IAP, msg is an item id: it builds the "item-desc-<id>" key and
                            // is used as the sprite name. The price always comes from the
                            // IAPSKU.Item entry, whatever msg is.
                            msg_bottom.text = Localization.Get(string.Format("item-desc-{0}", task.msg));
                            goIAP.SetActive(true);
                            label_IAP_Price.text = IAP.IAPInitialize.GetIAPInfo(IAPSKU.Item).Details.Price;
                            sprite_IAP.spriteName = task.msg;
                            break;
                    }

                    btnCancel.SetActive(!needHideCancel);

                    MA.SetActive(true);
                }

                // Reached by every request that is not an indicator or a gift bag.
                tweenMA.Play(true, () => { });
            }
        }



        /// <summary>
        /// Be careful! Only leave the code to UIPopup.
        /// </summary>
        public void onOK()
        {
            // Expects a current task; clicks are ignored for Undefined and ActivityIndicator. The
            // callback runs after the close tween and before init(false) clears the task. A popup
            // the callback enqueues therefore appears on a later frame.
            if (task.type > Type.ActivityIndicator)
            {
                tweenMA.Play(false, () =>
                {
                    if (task != null) task.Finish(UIPopupResult.OK);
                    init(false);
                });
            }
        }

        /// <summary>
        /// Be careful! Only leave the code to UIPopup.
        /// </summary>
        public void onCancel()
        {
            // Same path with a Cancel result. UIPopupEntity and killAll also close popups through
            // here.
            if (task.type > Type.ActivityIndicator)
            {
                tweenMA.Play(false, () =>
                {
                    if (task != null) task.Finish(UIPopupResult.Cancel);
                    init(false);
                });
            }
        }

        public void onDone()
        {
            // Same path with a Done result.
            if (task.type > Type.ActivityIndicator)
            {
                tweenMA.Play(false, () =>
                {
                    if (task != null) task.Finish(UIPopupResult.Done);
                    init(false);
                });
            }
        }

        public void onMoreAppps()
        {
        }

        void setPosition(GameObject go, float x, float y, float z)
        {
            go.transform.localPosition = new Vector3(x, y, z);
        }

        void setPosition(GameObject go, Vector3 v3)
        {
            go.transform.localPosition = v3;
        }

        // -------------------------------------------
        // public functions
        // -------------------------------------------

        public static void StartActivityIndicator(string msg = null)
        {
            taskQueue.Enqueue(new Task
            {
                type = Type.ActivityIndicator,
                msg = msg,
            });
        }

        public static void StopActivityIndicator(Action action = null)
        {
            // Acts at once instead of through the queue. When no indicator is shown, the first
            // StartActivityIndicator still waiting in the queue is removed instead.
            instance.stopActivityIndicator(action);
        }

        void stopActivityIndicator(Action action = null)
        {
            // No indicator is showing, so the queue is rebuilt without the first queued indicator
            // request and the rest keep their order. If several are queued, only one is removed.
            // The action then runs at once.
            if (task == null || task.type != Type.ActivityIndicator)
            {
                var remaining = new Queue<Task>();
                bool removed = false;
                while (taskQueue.Count > 0)
                {
                    var t = taskQueue.Dequeue();
                    if (!removed && t.type == Type.ActivityIndicator)
                    {
                        removed = true;
                        continue;
                    }
                    remaining.Enqueue(t);
                }
                taskQueue = remaining;
                if (action != null) action();
                return;
            }
            // An indicator is showing: the AI tween plays out, then the action runs, then
            // init(false) resets the panels and frees the slot.
            instance.tweenAI.Play(false, () =>
            {
                if (action != null) action();
                init(false);
            });
        }

        /// <summary>
        /// idx is passed unchanged to UIGiftbag.ShowGifbag and is null when omitted.
        /// </summary>
        public static void ShowGiftBag(int? idx = null)
        {
            taskQueue.Enqueue(new Task
            {
                type = Type.Giftbag,
                title = string.Empty,
                msg = string.Empty,
                idx = idx
            });
        }

        /// <summary>
        /// The caller chooses the type; Update fills the reward fields only for FreeReward.
        /// </summary>
        public static void ShowReward(Type type, string msg, int coins, int diamonds, int items, string sprite, Action<UIPopupResult> callback, string title = null)
        {
            taskQueue.Enqueue(new Task
            {
                type = type,
                title = title,
                msg = msg,
                RewardCoins = coins,
                RewardDiamonds = diamonds,
                RewardItemCount = items,
                rewardSprite = sprite,
                callback = callback,
            });
        }

        public static void ShowMessage(string msg, Action<UIPopupResult> callback = null, string title = null)
        {
            taskQueue.Enqueue(new Task
            {
                type = Type.Message,
                title = title,
                msg = msg,
                callback = callback,
            });
        }

        public static void ShowAlert(string msg, Action<UIPopupResult> callback = null, string title = null)
        {
            taskQueue.Enqueue(new Task
            {
                type = Type.Alert,
                title = title,
                msg = msg,
                callback = callback,
            });
        }

        /// <summary>
        /// Alert, Message and ActivityIndicator are logged and not queued. Any other type,
        /// including Giftbag, Revive or Undefined, is queued as given.
        /// </summary>
        public static void ShowCustomized(Type type, string msg, Action<UIPopupResult> callback = null, string title = null)
        {
            switch (type)
            {
                case Type.Alert:
                    DEBUG.LogError("Should use ShowAlert(...).");
                    break;
                case Type.Message:
                    DEBUG.LogError("Should use ShowMessage(...).");
                    break;
                case Type.ActivityIndicator:
                    DEBUG.LogError("Should use StartActivityIndicator(...) and StopActivityIndicator().");
                    break;
                default:
                    taskQueue.Enqueue(new Task
                    {
                        type = type,
                        title = title,
                        msg = msg,
                        callback = callback,
                    });
                    break;
            }

        }

        /// <summary>
        /// Title and message are localization keys, resolved when the popup is shown.
        /// </summary>
        public static void ShowReviveDialog(Action<UIPopupResult> callback)
        {
            taskQueue.Enqueue(new Task
            {
                type = Type.Revive,
                title = "lb-Revive",
                msg = "lb_gaming_reviving_description",
                callback = callback,
            });
        }

        /// <summary>
        /// Until this runs, Update dequeues nothing, because GiftBagTask stays set.
        /// </summary>
        public static void closeGiftbag()
        {
            instance.GiftBagTask = null;
        }

        // ******************************************************
        // ******************************************************
        // key word 'clear' has been used so 'killAll' instead
        void killAll()
        {
            taskQueue.Clear();
            if (task != null)
            {
                switch (task.type)
                {
                    case Type.Undefined: break; // nothing here yet
                    case Type.ActivityIndicator: StopActivityIndicator(); break; // shall not be stopped actually
                    default: onCancel(); break;
                }
            }
            if (GiftBagTask != null)
            {
                UIGiftbag.Instance.OnBtnCloseClick();
            }
        }

        /// <summary>
        /// Does nothing when no instance exists; queued requests then stay queued.
        /// </summary>
        public static void KillAll()
        {
            if (instance)
            {
                instance.killAll();
            }
        }
        // ******************************************************
        // ******************************************************
    }
}
