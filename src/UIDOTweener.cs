/*
 * Base for two-way UI tweens that play forward to an end and later back again. Play(true) builds
 * one DOTween tweener set to two yoyo loops and plays only the first: onStepComplete kills it,
 * fires the forward callbacks, snaps to the end and parks in Pause. Play(false) from Pause
 * rebuilds the tweener, jumps to the end of the first loop, waits out the delay and plays the
 * second loop back, ending in End. Subclasses supply InitTweener and the two snap methods, and a
 * private status field gates which calls take effect.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public abstract class UIDOTweener : MonoBehaviour
{
    /// <summary>
    /// The default curve runs straight from (0,0) to (1,1) with slope 1, a linear ease.
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

    public float duration = -1f;

    public int group;

    public float delay;

    protected Tweener tweener;

    private Tween delayTween;

    /// <summary>
    /// Forward回调
    /// </summary>
    List<TweenCallback> onForwarded = new List<TweenCallback>();

    /// <summary>
    /// Backward回调
    /// </summary>
    List<TweenCallback> onBackwarded = new List<TweenCallback>();

    Status _status = Status.Null;

    private Status status
    {
        get { return this._status; }
        set
        {
            this._status = value;
            Log(string.Format("[UIDOT] [{0}] status: {1}", name, value));
        }
    }

    private void Log(string msg)
    {
    }

    public void ResetToClear()
    {
        ClearTweener();

        status = Status.Null;

        // Fresh lists drop any queued callbacks without running them.
        onForwarded = new List<TweenCallback>();

        onBackwarded = new List<TweenCallback>();
    }

    private void ClearTweener()
    {
        if (delayTween != null)
        {
            // Kill(false) stops without completing, so no completion callbacks fire for the killed
            // tweens.
            delayTween.Kill(false);

            delayTween = null;
        }

        if (tweener != null)
        {
            tweener.Kill(false);

            tweener = null;
        }
    }

    private void SetTweener()
    {
        ClearTweener();

        InitTweener();

        // Two Yoyo loops hold the forward leg and the backward leg in one tweener; SetUpdate(true)
        // makes it ignore Time.timeScale.
        tweener.SetDelay(delay)
            .SetEase(animationCurve).SetLoops(2, LoopType.Yoyo).SetUpdate(true)
            .OnStepComplete(onStepComplete);
    }

    /// <summary>
    /// 播放。
    /// </summary>
    /// <param name="forward">Forward为true,动画将正向播放,否则为反向播放</param>
    /// <param name="onFinished">回调</param>
    public void Play(bool forward, TweenCallback onFinished = null)
    {
        Log(string.Format("[UIDOT] [{0}] status: {1} forward: {2}", name, status, forward));

        if (forward)
        {
            // The callback is queued even when the call is otherwise ignored, and runs at the end
            // of the next finished forward leg; a null onFinished is queued too, and the catch in
            // invoke absorbs its call.
            onForwarded.Add(onFinished);

            // Forward only starts from Null or End; while running or paused at the end, the call
            // just queues.
            if (status == Status.Null || status == Status.End)
            {
                status = Status.Begin;
                SetTweener();
                status = Status.Forward;
                tweener.Play();
            }
        }
        else
        {
            onBackwarded.Add(onFinished);

            // Backward only starts from Pause, that is, after a finished forward leg.
            if (status == Status.Pause)
            {
                status = Status.Resume;

                SetTweener();

                // Goto(duration) places the rebuilt tweener at the end of the first loop, the to
                // state, without playing.
                tweener.Goto(duration, false);

                // 加一个dummy weener 处理 delay
                delayTween = DOTween.To(() => 0, (x) => { }, 1, tweener.Delay()).SetUpdate(true).OnComplete(() =>
                {
                    delayTween = null;
                    status = Status.Backward;
                    tweener.Play();
                });
            }
        }
    }

    void onStepComplete()
    {
        Log(string.Format("[UIDOT] [{0}] status: {1}", name, status));

        // Each leg ends here: the tweener is killed before its next loop can run on, the callbacks
        // run, then the exact end value is set.
        if (status == Status.Forward)
        {
            tweener.Kill(false);

            invoke(onForwarded);

            CorrectToTo();

            status = Status.Pause;
        }
        else if (status == Status.Backward)
        {
            tweener.Kill(false);

            invoke(onBackwarded);

            CorrectToFrom();

            status = Status.End;
        }
    }

    void invoke(List<TweenCallback> actions)
    {
        Log(string.Format("[UIDOT] [{0}] actions: {1}", name, actions.Count));

        foreach (var act in actions)
        {
            // An exception from one callback is swallowed so the rest still run.
            try
            {
                act();
            }
            catch
            {

            }
        }

        // Cleared after running, so each queued callback fires once.
        actions.Clear();
    }

    protected abstract void InitTweener();

    protected abstract void CorrectToFrom();

    protected abstract void CorrectToTo();

    enum Status
    {
        Null,
        Begin,
        Forward,
        Pause,
        Resume,
        Backward,
        End,
    }
}
