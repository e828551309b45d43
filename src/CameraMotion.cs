/*
 * Singleton that adds jolt, uplift and shake motion to its own local transform through DOTween.
 * Awake keeps the first instance, keeps it across scene loads and records the resting local
 * position. Jolt(true) tweens to a random diagonal offset from that rest position and starts again
 * on completion until Jolt(false) kills it. Uplift tilts the transform up and then back to zero,
 * and Shake shakes the rotation starting from identity.
 */
using UnityEngine;
using DG.Tweening;

public class CameraMotion : MonoBehaviour
{
    public static CameraMotion Instance { get; private set; }

    private Transform mTransform;
    private Vector3 mPosition;

    public float JoltSpeed = 1f;
    public Vector2 JoltAmplitude = new Vector2(0.1f, 0.5f);

    public float UpliftSpeed = 30;
    public float UpliftX = 10;

    public float ShakeDuration = 0.1f;
    public Vector2 ShakeStrength = Vector2.one;

    private void Awake()
    {
        if (Instance)
        {
            // A later instance removes only this component, not its GameObject.
            Destroy(this);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(this);

        mTransform = transform;
        mPosition = mTransform.localPosition;
    }


    private int GetRandomDirection()
    {
        // The int Range excludes its maximum, so rnd is 0 or 1 and each sign comes up half the
        // time.
        int rnd = Random.Range(0, 2);
        if (rnd == 0)
        {
            return 1;
        }
        return -1;
    }


    public void Jolt(bool start)
    {
        if (start)
        {
            var direction = new Vector3(GetRandomDirection(), GetRandomDirection());
            // Normalizing gives components of ±0.7071. Scaled by the default amplitude (0.1, 0.5),
            // that is an offset such as (0.0707, -0.3536, 0).
            direction = Vector3.Normalize(direction);
            var amplitude = Vector3.Scale(JoltAmplitude, direction);
            var vec = mPosition + amplitude;
            // Speed-based, so JoltSpeed is distance per second. Each target is measured from the
            // rest position, not from the current one.
            mTransform.DOLocalMove(vec, JoltSpeed).SetSpeedBased().
                SetEase(Ease.Linear).SetAutoKill().SetId("Jolt").
                OnComplete(() =>
                {
                    Jolt(true);
                });
        }
        else
        {
            // Kills the tween without completing it, then snaps back to the rest position.
            DOTween.Kill("Jolt", false);
            mTransform.localPosition = mPosition;
        }
    }


    public void Uplift()
    {
        // Speed-based, so UpliftSpeed is degrees per second; the return to zero starts when the
        // upward tilt completes.
        mTransform.DOLocalRotate(new Vector3(-UpliftX, 0, 0), UpliftSpeed).SetSpeedBased().
            SetEase(Ease.OutExpo).SetAutoKill().
            OnComplete(() =>
            {
                mTransform.DOLocalRotate(Vector3.zero, UpliftSpeed).SetSpeedBased().SetEase(Ease.InQuad).SetAutoKill();
            });
    }

    public void Shake(float fix = 1f)
    {
        // Rotation is reset first so each shake starts from identity; fix scales the strength.
        mTransform.localRotation = Quaternion.identity;
        mTransform.DOShakeRotation(ShakeDuration, ShakeStrength * fix).
            SetEase(Ease.OutBounce).
            SetAutoKill();
    }
}
