using UnityEngine;

namespace belranex.UI
{
    /// <summary>
    /// The gift pack panel that UIPopup shows for a Giftbag task. The popup queue waits until it
    /// closes.
    /// </summary>
    public class UIGiftbag : MonoBehaviour
    {
        public static UIGiftbag Instance;

        public GameObject Board;
        /// <summary>
        /// One pack per gift tier (GameManager.GiftType 1, 2, 3).
        /// </summary>
        public GameObject[] Bags;

        private UITweenSpecial tween;

        void Awake()
        {
            Instance = this;
            tween = Board.GetComponent<UITweenSpecial>();
            if (tween == null) tween = Board.AddComponent<UITweenSpecial>();
            tween.Initialize();
        }

        void Start()
        {
            Board.SetActive(false);
        }

        /// <summary>
        /// Shows the pack at idx; null shows the pack of the player's current gift tier.
        /// </summary>
        public void ShowGifbag(int? idx)
        {
            var show = idx ?? GameManager.GiftType - 1;
            for (var i = 0; i < Bags.Length; i++)
            {
                Bags[i].SetActive(i == show);
            }
            Board.SetActive(true);
            tween.Play(true, () => { });
        }

        /// <summary>
        /// Hides the panel, then lets UIPopup show the next queued popup.
        /// </summary>
        public void OnBtnCloseClick()
        {
            tween.Play(false, () =>
            {
                Board.SetActive(false);
                UIPopup.closeGiftbag();
            });
        }
    }
}
