/*
 * Runs the silver and gold lottery screen. Each currency has a Record that keeps a draw counter
 * and a last-draw timestamp in xDataPrefs, decides whether the next single draw is free, and
 * either opens the reward page directly or charges cash (silver) or diamonds (gold) first. The
 * page builds both records in Start, then polls them every 30 frames and on pause or resume to
 * update the free labels, countdown anchors and red dots. The BuyOne handlers send free single
 * draws through AddTick and the rest through a paid Buy; ten-draws are always paid.
 */
using System;
using I2.Loc;
using UnityEngine;

namespace Lottery
{
    public class LotteryViewPage : BasePrimaryViewPage
    {
        public enum Type
        {
            Silver,
            Gold
        }

        /// <summary>
        /// Ten-draw prices are the single price times DiscountTen, so ten silver draws cost 2000 *
        /// 9 = 18,000 cash and ten gold draws cost 100 * 9 = 900 diamonds.
        /// </summary>
        private const int PriceOneSilver = 2000;
        private const int PriceOneGold = 100;
        private const int DiscountTen = 9;
        /// <summary>
        /// Shared xDataPrefs section and log tag. Keys inside it are the type name plus a suffix,
        /// such as "Silver_Tick", so every Record of a type reads the same stored values, including
        /// the Records MainPage builds.
        /// </summary>
        private const string Index = "Lottery";

        /// <summary>
        /// Per-currency free-draw state. It holds only the type; Tick and Time go to xDataPrefs on
        /// every access, so separate instances stay in step.
        /// </summary>
        public class Record
        {
            private Type type;

            public Record(Type type)
            {
                this.type = type;
                renew();
            }

            public int Tick
            {
                get { return xDataPrefs.Get<int>(Index, type + "_Tick"); }
                private set { xDataPrefs.Set(Index, type + "_Tick", value); }
            }

            public DateTime Time
            {
                get { return xDataPrefs.Get<DateTime>(Index, type + "_Time"); }
                private set { xDataPrefs.Set(Index, type + "_Time", value); }
            }

            private void renew()
            {
                // Only a nonzero counter is reset, and only when network time is available, so the
                // device clock never decides the day rollover.
                if (Tick > 0)
                {
                    if (NetworkTime.UtcNow.HasValue && NetworkTime.IsNewDay(Time))
                    {
                        Tick = 0;
                        DEBUG.LogWithTag(Index, string.Format("A new day. [{0}][{1}][{2:yyyy/MM/dd HH:mm:ss}].", type, Tick, Time));
                    }
                }
            }

            /// <summary>
            /// A null tenfold means a free single draw with no charge; true or false means a paid
            /// ten-draw or single draw priced by GetPrice. The reward page, data collection and
            /// daily LuckyDraw mission progress all happen inside success, so for paid draws they
            /// run only when the purchase call invokes it.
            /// </summary>
            public void Buy(bool? tenfold = null)
            {
                Action success = () =>
                {
                    // Null counts as a single draw, so a free draw opens the reward page as one
                    // and reports a count of 1.
                    var tenfoldValue = tenfold.HasValue && tenfold.Value;
                    var count = tenfoldValue ? 10 : 1;
                    DEBUG.LogWithTag(Index, string.Format("Buy {0} {1}.", count, type));
                    UIManager.Instance.LotteryRewardPage.Open(type, tenfoldValue);

                    var dataType = type == Type.Gold ? DataType.LotteryGold : DataType.LotterySilver;
                    DataCollector.Collect(dataType, count);
                    MissionController.Instance.Collect(MissionController.MissionGroup.Daily, MissionController.MissionName.LuckyDraw, count);
                };

                if (tenfold.HasValue)
                {
                    var price = GetPrice(type, tenfold.Value);
                    switch (type)
                    {
                        case Type.Silver:
                            GameManager.PurchaseActionWithCash(price, success);
                            break;
                        case Type.Gold:
                            GameManager.PurchaseActionWithDiamond(price, success);
                            break;
                    }
                }
                else
                {
                    success();
                }
            }

            /// <summary>
            /// Records a free draw and then performs it. With network time, the counter and
            /// timestamp come from it. Without network time, only a zero counter during the guided
            /// flow is accepted, stamped with the device UTC clock. In every other case nothing is
            /// recorded and no draw happens.
            /// </summary>
            public void AddTick()
            {
                var time = NetworkTime.UtcNow;
                if (time.HasValue)
                {
                    Tick++;
                    Time = NetworkTime.UtcNow.Value;
                    Buy();
                }
                else if (GameManager.IsGuiding && Tick == 0)
                {
                    Tick++;
                    Time = DateTime.UtcNow;
                    Buy();
                }
            }

            /// <summary>
            /// Reports whether the next single draw is free and, when a label is given, writes
            /// either the countdown until it becomes free or the remaining free count. Silver
            /// allows OneSilverFreeMax draws, each at least OneSilverFreeInterval minutes after the
            /// last; once they are used up, it waits until midnight after the last draw's date.
            /// Gold always waits until that midnight.
            /// </summary>
            public bool IsFree(UILabel label = null, Transform anchor = null)
            {
                if (NetworkTime.UtcNow.HasValue)
                {
                    renew();

                    switch (type)
                    {
                        case Type.Silver:
                            {
                                // Example: Tick 2, last draw at 10:00, now 10:03 gives remain 3
                                // and a 2-minute countdown, so the draw is not free and the label
                                // shows 02:00. At 10:06 the countdown is negative and the label
                                // shows 3/5. With Tick 5, remain is 0 and the countdown runs to
                                // the next day.
                                var remain = OneSilverFreeMax - Tick;
                                var countdown = remain > 0
                                    ? Time.AddMinutes(OneSilverFreeInterval) - NetworkTime.UtcNow.Value
                                    : Time.Date.AddDays(1) - NetworkTime.UtcNow.Value;
                                return isFree(countdown, string.Format("{0}/{1}", remain, OneSilverFreeMax), label, anchor);
                            }
                        case Type.Gold:
                            {
                                var countdown = Time.Date.AddDays(1) - NetworkTime.UtcNow.Value;
                                return isFree(countdown, "1", label, anchor);
                            }
                    }
                }
                else if (GameManager.IsGuiding && Tick == 0)
                {
                    // During the guided flow without network time, a zero counter makes the draw
                    // free, matching the branch in AddTick.
                    if (label)
                    {
                        var remain = OneSilverFreeMax - Tick;
                        if (anchor)
                        {
                            anchor.localScale = Vector3.one;
                        }
                        label.text = Localization.Format("lb-lottery-free-remain", remain);
                    }
                    return true;
                }

                // Without network time outside that case, the draw is not free, the anchor is
                // scaled to (1, 0, 1) so it has zero height, and the label is cleared.
                if (label)
                {
                    if (anchor)
                    {
                        anchor.localScale = Vector3.one + Vector3.down;
                    }
                    label.text = string.Empty;
                }
                return false;
            }

            private bool isFree(TimeSpan countdown, string remain, UILabel label, Transform anchor)
            {
                // A countdown of exactly zero still counts as waiting.
                var isFree = countdown.TotalSeconds < 0;
                if (label)
                {
                    if (anchor)
                    {
                        anchor.transform.localScale = Vector3.one;
                    }
                    label.text = !isFree
                        ? Localization.Format("lb-lottery-free-countdown", format(countdown))
                        : Localization.Format("lb-lottery-free-remain", remain);
                }
                return isFree;
            }

            /// <summary>
            /// Only the Hours, Minutes and Seconds parts are used, so whole days are dropped, and
            /// hours appear only when above zero. Example: 1 h 2 min 3 s gives 01:02:03, and 45 s
            /// gives 00:45.
            /// </summary>
            private string format(TimeSpan ts)
            {
                var hour = ts.Hours;
                var minute = ts.Minutes;
                var second = ts.Seconds;
                return hour <= 0
                    ? string.Format("{0:D2}:{1:D2}", minute, second)
                    : string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
            }
        }

        public UILabel lbOneSilver;
        public UILabel lbTenSilver;
        public UILabel lbOneGold;
        public UILabel lbTenGold;
        public UILabel lbDiscountTenSilver;
        public UILabel lbDiscountTenGold;
        public UILabel lbSilver;
        public UILabel lbGold;
        public Transform anchorSilver;
        public Transform anchorGold;
        public GameObject SilverButtonReddot;
        public GameObject GoldButtonReddot;
        public ParticleSystem goldBg;
        public ParticleSystem sliverBg;

        /// <summary>
        /// Record reads these through the enclosing class: up to 5 free silver draws per counter
        /// reset, at least 5 minutes apart.
        /// </summary>
        private const int OneSilverFreeMax = 5;
        private const int OneSilverFreeInterval = 5;
        private Record silver;
        private Record gold;

        /// <summary>
        /// The reward page is initialized before any draw can open it. The ten-draw labels show
        /// fixed discounted totals with group separators, such as 18,000.
        /// </summary>
        private void Start()
        {
            UIManager.Instance.LotteryRewardPage.Initialize();
            silver = new Record(Type.Silver);
            gold = new Record(Type.Gold);
            lbTenSilver.text = (PriceOneSilver * DiscountTen).ToString("N0");
            lbTenGold.text = (PriceOneGold * DiscountTen).ToString("N0");

            Refresh();
        }

        private void OnEnable()
        {
            OnLocalize();
        }

        public override void OnShow()
        {
            base.OnShow();
            goldBg.Play();
            sliverBg.Play();
        }

        /// <summary>
        /// English formats the discount label with 10, the Chinese variants with 9, and every other
        /// language leaves both labels empty.
        /// </summary>
        private void OnLocalize()
        {
            switch (Localization.language)
            {
                case "English":
                    {
                        lbDiscountTenSilver.text = lbDiscountTenGold.text = Localization.Format("lb-lottery-discount", 10);
                    }
                    break;
                case "Chinese":
                case "Chinese_Traditional":
                    {
                        lbDiscountTenSilver.text = lbDiscountTenGold.text = Localization.Format("lb-lottery-discount", 9);
                    }
                    break;
                default:
                    {
                        lbDiscountTenSilver.text = lbDiscountTenGold.text = string.Empty;
                    }
                    break;
            }
        }

        private void LabelBuyOneSilver(bool free)
        {
            lbOneSilver.text = free ? Localization.Get("lb-lottery-buy-free") : PriceOneSilver.ToString("N0");
        }

        private void LabelBuyOneGold(bool free)
        {
            lbOneGold.text = free ? Localization.Get("lb-lottery-buy-free") : PriceOneGold.ToString("N0");
        }

        private void Update()
        {
            if (Time.frameCount % 30 == 0)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Each IsFree call also writes its label and anchor. Its result then switches the buy-one
        /// label between the free text and the single price and toggles the matching red dot.
        /// </summary>
        private void Refresh()
        {
            var free = silver.IsFree(lbSilver, anchorSilver);
            var isFree = gold.IsFree(lbGold, anchorGold);
            LabelBuyOneSilver(free);
            SilverButtonReddot.SetActive(free);
            /* Gold Event */
            LabelBuyOneGold(isFree);
            GoldButtonReddot.SetActive(isFree);
        }

        private void OnApplicationPause(bool pause)
        {
            _OnApplicationPause(pause);
        }

        /// <summary>
        /// On resume, Refresh is handed to NetworkTime.Run as a callback; on pause it runs at once.
        /// </summary>
        private void _OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                NetworkTime.Run((datetime) =>
                {
                    Refresh();
                });
            }
            else
            {
                Refresh();
            }
        }

        /// <summary>
        /// Returns 0 for any type other than Silver and Gold. A tenfold draw multiplies by
        /// DiscountTen, not by ten.
        /// </summary>
        public static int GetPrice(Type type, bool tenfold)
        {
            switch (type)
            {
                case Type.Silver:
                    return PriceOneSilver * (tenfold ? DiscountTen : 1);
                case Type.Gold:
                    return PriceOneGold * (tenfold ? DiscountTen : 1);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// A free single draw goes through AddTick, which updates the counter and timestamp;
        /// otherwise it is charged at the single price.
        /// </summary>
        public void BuyOneSilver()
        {
            if (silver.IsFree())
            {
                silver.AddTick();
            }
            else
            {
                silver.Buy(false);
            }
        }

        /// <summary>
        /// Ten-draws never use the free allowance and leave the counter unchanged.
        /// </summary>
        public void BuyTenSilver()
        {
            silver.Buy(true);
        }

        public void BuyOneGold()
        {
            if (gold.IsFree())
            {
                gold.AddTick();
            }
            else
            {
                gold.Buy(false);
            }
        }

        public void BuyTenGold()
        {
            gold.Buy(true);
        }
    }
}
