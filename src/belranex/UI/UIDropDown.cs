/*
 * Shows queued toast messages one at a time on a board animated by UITweenSpecial. Static Show
 * calls enqueue tasks into a queue shared by all instances. An instance's Update takes the next
 * task only when it has none active. It then plays the show tween, waits the task's duration on a
 * timer, plays the hide tween and clears the task. The ShowGet helpers build localized texts and
 * pass the item ID as the sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace belranex.UI
{
    public class UIDropDown : MonoBehaviour
    {
        /// <summary>
        /// Static, so messages queued before any instance exists, or while one is busy, wait here.
        /// </summary>
        private static Queue<Task> taskQueue = new Queue<Task>();

        public GameObject Board;
        public UILabel msg;
        public UISprite sprite;
        public float defaultDuration = 2;
        UITweenSpecial tween;

        /// <summary>
        /// Non-null while a message is on screen; it blocks further dequeues until the hide tween
        /// completes.
        /// </summary>
        Task task;
        void Awake()
        {
            tween = Board.GetComponent<UITweenSpecial>();
            if (tween == null) tween = Board.AddComponent<UITweenSpecial>();
            tween.Initialize();
        }
        void Start()
        {
            Board.SetActive(false);
        }
        void Update()
        {
            if (task != null || taskQueue.Count == 0) return;
            task = taskQueue.Dequeue();
            // The text is treated as a localization key; null or empty maps to an empty key.
            msg.text = Localization.Get(string.IsNullOrEmpty(task.msg) ? string.Empty : task.msg);
            sprite.spriteName = task.sprite;
            Board.SetActive(true);
            tween.Play(true, () =>
            {
                // A duration of zero or less falls back to defaultDuration, e.g. 0 gives 2
                // seconds.
                PersistentCoroutine.Timer(task.duration > 0 ? task.duration : defaultDuration, () =>
                {
                    tween.Play(false, () =>
                    {
                        Board.SetActive(false);
                        task = null;
                    });
                }).Start();
            });

        }

        class Task
        {
            public string msg;
            public string sprite;
            public float duration;
        }



        /// <summary>
        /// Only enqueues; the message appears in a later Update of an active instance.
        /// </summary>
        public static void Show(string msg, string sprite = null, float duration = 0)
        {
            taskQueue.Enqueue(new Task()
            {
                msg = msg,
                sprite = sprite,
                duration = duration,
            });
        }
        public static void Show(string msg, float duration)
        {
            Show(msg, null, duration);
        }
        public static void ShowGetNewWeapon(GunModel gun)
        {
            Show(Localization.Format("msg-GetNewWeapon", gun.LocalizedName), gun.ID);
        }
        public static void ShowGetNewArmor(ArmorModel armor)
        {
            Show(Localization.Format("msg-GetNewArmor", armor.LocalizedName), armor.ID);
        }
        public static void ShowGetNewAlly(AllyModel ally)
        {
            Show(Localization.Format("msg-GetNewAlly", ally.LocalizedName), ally.ID);
        }


        public static void ShowGetFragmentWeapon(GunModel gun, int count)
        {
            Show(Localization.Format("msg-GetWeaponFragment", gun.LocalizedName, count), gun.ID);
        }
        public static void ShowGetFragmentArmor(ArmorModel armor, int count)
        {
            Show(Localization.Format("msg-GetArmorFragment", armor.LocalizedName, count), armor.ID);
        }
        public static void ShowGetFragmentAlly(AllyModel ally, int count)
        {
            Show(Localization.Format("msg-GetAllyFragment", ally.LocalizedName, count), ally.ID);
        }

    }

}
