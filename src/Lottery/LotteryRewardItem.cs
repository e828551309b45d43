/*
 * Displays one lottery reward. Initialize hides every amount label and effect and clears the
 * stored reward. SetValue picks the frame by reward type, sets the icon and shows only the label
 * for that type. Show fades the cell in over the given time and starts the effects from the
 * callback it gives to _TweenAlpha. Show reads the reward stored by SetValue, so SetValue must run
 * first.
 */
using DG.Tweening;
using UnityEngine;

namespace Lottery
{
    public class LotteryRewardItem : MonoBehaviour
    {
        public UISprite rect;
        public UISprite icon;
        public UILabel lbCoins;
        public UILabel lbDiamonds;
        public UILabel lbPower;
        public UILabel lbItem;
        public UILabel lbFragment;
        public GameObject psShow;
        public GameObject psSpecial;
        public AudioClip acSpecial;

        /// <summary>
        /// Null after Initialize; set at the end of SetValue and read inside Show's callback.
        /// </summary>
        private RewardInfo info;

        public void Initialize()
        {
            lbCoins.gameObject.SetActive(false);
            lbDiamonds.gameObject.SetActive(false);
            lbPower.gameObject.SetActive(false);
            lbItem.gameObject.SetActive(false);
            lbFragment.gameObject.SetActive(false);
            psShow.SetActive(false);
            psSpecial.SetActive(false);
            info = null;
        }

        public void SetValue(RewardInfo reward)
        {
            // Fragment gets the fragment frame, Other gets the third frame, and every remaining
            // type gets the item frame.
            rect.spriteName = (reward.rewardType == RewardType.Fragment
                ? "suipiankuang"
                : reward.rewardType == RewardType.Other ? "qiangxiaohuobankuang" : "daojukuang");
            icon.spriteName = reward.sprite;
            icon.MakePixelPerfect();

            // For example, a value of 1000 becomes "x1,000" under a culture that uses comma
            // grouping.
            var valueString = "x" + reward.value.ToString("N0");
            switch (reward.rewardType)
            {
                // Other rewards show only the icon, with no amount label.
                case RewardType.Other:
                    break;
                case RewardType.Coin:
                    lbCoins.gameObject.SetActive(true);
                    lbCoins.text = valueString;
                    break;
                case RewardType.Diamond:
                    lbDiamonds.gameObject.SetActive(true);
                    lbDiamonds.text = valueString;
                    break;
                case RewardType.Power:
                    lbPower.gameObject.SetActive(true);
                    lbPower.text = valueString;
                    break;
                case RewardType.Item:
                    lbItem.gameObject.SetActive(true);
                    lbItem.text = valueString;
                    break;
                case RewardType.Fragment:
                    lbFragment.gameObject.SetActive(true);
                    lbFragment.text = valueString;
                    break;
            }
            info = reward;
        }

        public void Show(float time)
        {
            // The show effect, and for special rewards the special effect and its sound, start
            // only from this callback, not at the moment Show is called.
            this._TweenAlpha(true, time, () =>
            {
                psShow.SetActive(true);
                // The special effect is set on every call, so a non-special reward turns it off.
                psSpecial.SetActive(info.special);
                if (info.special)
                {
                    AudioController.Instance.PlayAudioEffect(acSpecial, false);
                }
            });
        }
    }
}
