/*
 * Animates a pooled rope's local scale with DOTween between a short shape (1, 0.1, 1) and a long
 * one (1, 8.8, 1) over 6 linear seconds, keeping each tween's speed matched to TimeManager's time
 * scale. DoScaleTo extends the rope and, when it finishes, registers the rope with
 * WaveEventManager and broadcasts the message ID it was given. DoScaleFrom retracts it, despawns
 * it and, if a helicopter exists, puts the helicopter's AgentEnemyWarGear back into AI thinking.
 * OnHelicopterCrashed cuts either tween short, despawns the rope and broadcasts the crash event.
 * OnEnable and OnDisable subscribe and unsubscribe the time-scale callback.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class RopeController : MonoBehaviour
{
    private const float yScale = 8.8f;

    private const float xzScale = 1f;

    private const float scaleTime = 6f;

    /// <summary>
    /// Cleared by each tween's OnKill callback, so a null value means no tween is running.
    /// </summary>
    private Tween scaleTween;

    private Vector3 scaleFrom;

    private Vector3 scaleTo;

    private string messengerID;

    private void Awake()
    {
        scaleFrom = new Vector3(1f, 0.1f, 1f);
        scaleTo = new Vector3(xzScale, yScale, xzScale);
    }

    private void OnEnable()
    {
        // Every respawn from the pool starts fully retracted, whatever scale it had when it was
        // despawned.
        base.transform.localScale = scaleFrom;
        OnTimeScaleChange();
        TimeManager.Callback += new TimeManager.TimeScaleChangeCallBack(OnTimeScaleChange);
    }

    private void OnDisable()
    {
        // Stops any running tween without completing it, so neither finish callback runs for a
        // disabled rope.
        base.transform.DOKill();
        base.transform.localScale = scaleFrom;
        TimeManager.Callback -= new TimeManager.TimeScaleChangeCallBack(OnTimeScaleChange);
    }

    public void DoScaleTo(string msg)
    {
        // Kept until OnScaleToFinish broadcasts it when the rope reaches full length.
        messengerID = msg;
        scaleTween = base.transform.DOScale(scaleTo, scaleTime).OnComplete(OnScaleToFinish).SetEase(Ease.Linear)
            .OnKill(delegate
            {
                scaleTween = null;
            });
        // A new tween starts at unit speed, so the current time scale is applied at once rather
        // than at the next change.
        OnTimeScaleChange();
    }

    public void DoScaleFrom()
    {
        scaleTween = base.transform.DOScale(scaleFrom, scaleTime).OnComplete(OnScaleFromFinish).SetEase(Ease.Linear)
            .OnKill(delegate
            {
                scaleTween = null;
            });
        OnTimeScaleChange();
    }

    private void OnScaleToFinish()
    {
        WaveEventManager.Instance.RopeInstance = base.transform;
        Messenger.Broadcast(messengerID);
    }

    private void OnScaleFromFinish()
    {
        DespawnSelf();
        // The bool cast uses Unity object truthiness, so a destroyed helicopter also counts as
        // absent.
        if ((bool)WaveEventManager.Instance.HelicopterInstance)
        {
            WaveEventManager.Instance.HelicopterInstance.GetComponent<AgentEnemyWarGear>().ChangeToAiThinkState();
        }
    }

    private void OnTimeScaleChange()
    {
        // Runs on every time scale change and when DoScaleTo or DoScaleFrom creates a tween.
        if (scaleTween != null && scaleTween.IsActive())
        {
            scaleTween.timeScale = TimeManager.TimeScale;
        }
    }

    public void OnHelicopterCrashed()
    {
        // An inactive rope returns early, so a repeated call neither despawns it again nor
        // rebroadcasts the crash.
        if (!base.gameObject.activeSelf)
        {
            return;
        }
        // Killing the tween first keeps its finish callbacks from despawning or broadcasting
        // afterwards.
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        DespawnSelf();
        WaveEventManager.Instance.RopeInstance = null;
        if (!WaveManager.Instance.IsRopePulled)
        {
            WaveManager.Instance.IsSkipAi = true;
        }
        Messenger.Broadcast<string, string>(WaveManager.WaveEvent.HelicopterCrashed.ToString(), string.Empty, string.Empty);
    }

    private void DespawnSelf()
    {
        PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(base.transform);
    }
}
