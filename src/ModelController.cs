/*
 * Animates a model swap. Prepare picks the incoming and outgoing models, taken from DrawModel if
 * it is set, otherwise from UIModelState. The ShowNext, ShowPrevious and ShowSpecified methods
 * each shift their positions by a different offset. ShowCurrentModel then slides the new model in,
 * slides out or destroys the old one, and starts a slow spin. If a hide tween is killed before it
 * ends, its target is queued and destroyed in Update every thirtieth frame.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ModelController : MonoBehaviour
{
    public float Delay { get; set; }
    public Transform DrawModel { get; set; }

    protected Transform CurrentModel;
    protected Transform PreviousModel;
    protected Vector3 ShowPosition;
    protected Vector3 HidePosition;
    protected Tween ShowTween;
    protected Tween HideTween;
    protected Tween RotateTweener;
    protected bool IsDownTween;

    /// <summary>
    /// Offsets added to the models' positions to choose where each one enters from or leaves to.
    /// </summary>
    protected Vector3 PositionLeft = 750 * Vector3.left;
    protected Vector3 PositionRight = 750 * Vector3.right;
    protected Vector3 PositionTop = 150*Vector3.up;
    protected Vector3 PositionBottom = 450 * Vector3.down;
    protected Vector3 RotateVector = new Vector3(0, 36000, 0);

    private readonly List<Transform> _deleteList=new List<Transform>();

    protected virtual void Prepare()
    {
        CurrentModel = DrawModel ?? UIModelState.Instance.CurrentModel;
        // When DrawModel is set there is no outgoing model, so only the show animation runs.
        PreviousModel = DrawModel ? null : UIModelState.Instance.PreviousModel;
        ShowPosition = !CurrentModel ? Vector3.zero : CurrentModel.position;
        HidePosition = !PreviousModel ? Vector3.zero : PreviousModel.position;
    }

    public virtual void ShowNext()
    {
        Prepare();
        ShowPosition += PositionRight;
        HidePosition += PositionLeft;
        IsDownTween = false;

        // The vertical coordinate is reset to the model's local height, so the slide is purely
        // horizontal.
        if (CurrentModel)
        {
            ShowPosition.y = CurrentModel.localPosition.y;
        }
        if (PreviousModel)
        {
            HidePosition.y = PreviousModel.localPosition.y;
        }
        ShowCurrentModel();
    }

    public virtual void ShowPrevious()
    {
        Prepare();
        ShowPosition += PositionLeft;
        HidePosition += PositionRight;
        IsDownTween = false;

        if (CurrentModel)
        {
            ShowPosition.y = CurrentModel.localPosition.y;
        }
        if (PreviousModel)
        {
            HidePosition.y = PreviousModel.localPosition.y;
        }
        ShowCurrentModel();
    }

    /// <summary>
    /// The new model drops in from above, and the old one is destroyed at once instead of sliding
    /// away.
    /// </summary>
    public virtual void ShowSpecified()
    {
        Prepare();
        ShowPosition += PositionTop;
        HidePosition += PositionBottom;
        IsDownTween = true;
        ShowCurrentModel();
    }

    private void ShowCurrentModel()
    {
        if (CurrentModel != null)
        {
            // From() makes the model travel from ShowPosition back to where it currently sits.
            ShowTween = CurrentModel.DOLocalMove(ShowPosition, 1).From().SetEase(Ease.OutQuad).OnKill(() =>
            {
                ShowTween = null;
            });
        }

        if (PreviousModel != null)
        {
            // If an earlier hide slide is still running, its target is queued for deferred
            // destruction before that tween is killed.
            if (HideTween != null)
            {
                _deleteList.Add(HideTween.target as Transform);
                HideTween.Kill();
            }
            if (IsDownTween)
            {
                DestroyModel();
            }
            else
            {
                // The old model is destroyed when its slide ends or is cut short.
                HideTween = PreviousModel.DOLocalMove(HidePosition, 0.75f).SetEase(Ease.OutQuad).OnKill(() =>
                {
                    HideTween = null;
                    DestroyModel();
                }).OnComplete(DestroyModel);
            }
        }
        StartRotate();
    }

    private void DestroyModel()
    {
        DestroyObject(PreviousModel.gameObject);
    }

    protected virtual void StartRotate()
    {
        if (RotateTweener != null)
        {
            RotateTweener.Kill();
        }
        if (CurrentModel != null)
        {
            // Being speed-based, 36 is degrees per second, so one 36000-degree loop takes 1000
            // seconds; it repeats 100 times after Delay.
            RotateTweener = CurrentModel.DOLocalRotate(RotateVector, 36, RotateMode.FastBeyond360).SetSpeedBased(true).SetDelay(Delay).SetEase(Ease.Linear).SetLoops(100).OnKill(() =>
            {
                RotateTweener = null;
            });
        }
    }

    /// <summary>
    /// Only the slide tweens count, so a model that is just spinning is not reported as animating.
    /// </summary>
    public bool IsModelAnimating()
    {
        if (ShowTween != null && ShowTween.IsPlaying())
        {
            return true;
        }
        if (HideTween != null && HideTween.IsPlaying())
        {
            return true;
        }
        return false;
    }

    protected virtual void Update()
    {
        // Walking the list from the end keeps the remaining indices valid while items are removed.
        if (Time.frameCount%30==0)
        {
            var len = _deleteList.Count;
            var i = len;
            while (i > 0)
            {
                var item = _deleteList[--i];
                _deleteList.Remove(item);
                item.gameObject.SetActive(false);
                Destroy(item.gameObject);
            }
        }
    }
}
