/*
 * Queues treasure-box popups through static Show calls, so callers need no instance. In each
 * frame, each active box takes at most one task from the shared queue and starts a timer. When the
 * timer fires, it sets the message, draws the model for the box type and plays the board's tween
 * forward. closeBox plays the tween backward and purges the model.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace belranex.UI
{
    public class UITreasureBox : MonoBehaviour
    {
        public TreasureBoxModel model;
        public GameObject Board;
        public UILabel msg;

        private UITweenSpecial tween;

        /// <summary>
        /// The queue is static, so every UITreasureBox instance pulls from the same tasks.
        /// </summary>
        private static Queue<Task> taskQueue = new Queue<Task>();

        private class Task
        {
            public string msg;
            public string sprite;
            public float duration;
            public TreasureBoxType type;
        }

        void Awake()
        {
            tween = Board.GetComponent<UITweenSpecial>();
            // Adds the tween helper if the board lacks one, so Initialize always has a component
            // to set up.
            if (tween == null) tween = Board.AddComponent<UITweenSpecial>();
            tween.Initialize();
        }

        public float defaultDuration = 2f;

        void Update()
        {
            if (taskQueue.Count > 0)
            {
                var task = taskQueue.Dequeue();
                // Only a negative or NaN duration falls back to defaultDuration; the zero default
                // from Show gives an immediate timer.
                PersistentCoroutine.Timer(!(task.duration >= 0) ? defaultDuration : task.duration, () =>
                {
                    if (!string.IsNullOrEmpty(task.msg)) msg.text = task.msg;
                    msg.gameObject.SetActive(false);
                    model.Draw(this, task.type);
                    tween.Play(true, null);
                }).Start();
            }
        }

        public void openBox()
        {
            model.OpenTreasureBox();
        }

        public void closeBox()
        {
            // Plays the opening tweens in reverse; the empty callback means nothing runs when they
            // end.
            tween.Play(false, () => { });

            if (model != null)
                model.Purge();
        }

        public static void Show(TreasureBoxType type, string msg, string sprite = null, float duration = 0)
        {
            taskQueue.Enqueue(new Task
            {
                msg = msg,
                sprite = sprite,
                duration = duration,
                type = type,
            });
        }

        public static void Show(string msg, float duration)
        {
            Show(TreasureBoxType.Undefined, msg, null, duration);
        }
    }
}
