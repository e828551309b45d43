/*
 * Drives an aiming crosshair. On every UpdateFrameInterval-th frame while the player is alive, it
 * sphere-casts along the FPS camera to find the focused enemy and the closest target. The focused
 * enemy counts as tracked when no crosshair blocker lies between the camera and that enemy, and
 * the crosshair images fade to a colour chosen from this state. Tracked and focused enemies are
 * held in static fields, so all instances share them. A permanent "OnFire" message grows the
 * crosshair while firing and shrinks it back otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class UGuiCrossHair : MonoBehaviour
{
    /// <summary>
    /// The nearest enemy along the aim within ClosestTargetingRadius, even behind cover: crouching,
    /// it colours the crosshair, and standing up locks onto its head.
    /// </summary>
    public static AgentEnemy ClosestTarget { get; private set; }

    /// <summary>
    /// Must be nonzero, because Update takes the frame count modulo this value; with 3, the checks
    /// run on every third frame.
    /// </summary>
    public int UpdateFrameInterval = 3;
    public Color IdleColor = Color.white;
    public Color EnemyColor = Color.red;
    public Color ClosestColor = Color.yellow;
    public float ColorChangeDuration = 0.25f;
    public LayerMask EnemyMask = 1 << Layer.Enemy;

    public float AssistedTargetingRadius = 1;
    public float AssistedTargetingTrackingRadius = 2;
    public bool ScaleOnFire = true;
    public float MinMultiplierOnScale = 1f;
    public float MaxMultiplierOnScale = 1.5f;
    public float ClosestTargetingRadius = 1;
    public Camera uiCamera;
    public Camera fpsCamera;
    public Image LockImage;
    public Image[] CrossHairImages;

    private Transform m_FPSCamera;
    private RectTransform m_RectTransform;
    private Transform m_Transform;
    private GameObject m_GameObject;
    private Dictionary<Collider, Transform> m_Enemies;
    private static Transform m_CurrentTrackedEnemy;
    private static Transform m_CurrentFocusedEnemy;
    private bool m_Tracking;
    private bool m_Focusing;
    private Vector2[] m_CachedCrossHairImagesPosition;
    /// <summary>
    /// Overwritten in Awake with the rect's original sizeDelta, so scaling always multiplies the
    /// original size rather than the current one.
    /// </summary>
    private Vector2 m_CachedScale = Vector2.one;
    private bool m_ShowCrosshair = true;

    protected virtual PlayerController m_PlayerController { get { return PlayerController.Instance; } }
    /// <summary>
    /// Priority order: a tracked enemy gives EnemyColor; otherwise crouching with a live
    /// ClosestTarget gives ClosestColor; otherwise any focused enemy gives EnemyColor; otherwise
    /// IdleColor. Alpha is 0 whenever the crosshair is hidden.
    /// </summary>
    private Color m_CrosshairColor
    {
        get
        {
            var val = IdleColor;
            if (m_Tracking)
                val = EnemyColor;
            else if (m_PlayerController.m_PlayerState == PlayerState.Crouch && ClosestTarget && ClosestTarget.IsAlive)
                val = ClosestColor;
            else if (m_CurrentFocusedEnemy)
                val = EnemyColor;
            val.a = m_ShowCrosshair ? 1 : 0;
            return val;
        }
    }

    void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();
        m_Transform = transform;
        m_GameObject = gameObject;
        m_CachedScale = m_RectTransform.sizeDelta;
        m_FPSCamera = fpsCamera.transform;
        m_CachedCrossHairImagesPosition = new Vector2[CrossHairImages.Length];
        for (int i = 0; i < CrossHairImages.Length; i++)
            m_CachedCrossHairImagesPosition[i] = CrossHairImages[i].rectTransform.anchoredPosition;

        Messenger.AddListener<bool>("OnFire", OnFire);
        Messenger.MarkAsPermanent("OnFire");
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<bool>("OnFire", OnFire);
    }

    void OnEnable()
    {
        DisplayCrosshair();
        if (LockImage)
        {
            LockImage.transform.DOKill();
            // DOKill stops any loop left from an earlier enable; the image then shrinks to zero
            // over one second and restarts endlessly.
            LockImage.transform.DOScale(0, 1f).SetLoops(-1);
        }
    }

    void Update()
    {
        if (Time.frameCount % UpdateFrameInterval != 0)
            return;
        if (!m_PlayerController.m_Player.IsAlive)
            return;
        if(LockImage)
            LockImage.enabled = FPSCameraLockTarget.ShowLockImage;
        EnemyCheck();
        HandleCrosshairColor();
    }

    private void HandleCrosshairColor()
    {
        foreach (var crosshair in CrossHairImages)
        {
            if(m_ShowCrosshair)
            {
                // Killing the previous colour tween first stops overlapping DOColor calls from
                // fighting when the colour changes again within ColorChangeDuration.
                crosshair.DOKill();
                crosshair.DOColor(m_CrosshairColor, ColorChangeDuration);
            }
            else
            {
                // A hidden crosshair takes the colour at once, with alpha 0.
                crosshair.color = m_CrosshairColor;
            }
        }
        if(LockImage)
            LockImage.color = m_CrosshairColor;
    }

    private void DisplayCrosshair(bool val = true)
    {
        m_ShowCrosshair = val;
    }

    void TrackEnemy()
    {
        m_Tracking = false;
        if (m_CurrentTrackedEnemy == null)
            return;
        var overlappedHits = Physics.SphereCastAll(PlayerController.Instance.FPSCameraPoint, AssistedTargetingTrackingRadius, m_FPSCamera.forward, Mathf.Infinity);
        var index = overlappedHits.Length - 1;
        while (index > 0)
        {
            index--;
            Transform target;
            if (!m_Enemies.TryGetValue(overlappedHits[index].collider, out target))
            {
                m_Enemies.Add(overlappedHits[index].collider, target = overlappedHits[index].collider.transform);
            }
            if (target != null && target == m_CurrentTrackedEnemy)
                m_Tracking = true;
        }
        if (!m_Tracking)
            m_CurrentTrackedEnemy = null;
    }

    void EnemyCheck()
    {
        if (!m_PlayerController.m_Player.IsAlive)
            return;
        // Cleared first so that a miss leaves no stale focus from the previous check.
        m_CurrentFocusedEnemy = null;

        RaycastHit hit;

        // Both casts share the same origin, direction and mask; with the default radii of 1, they
        // find the same first hit.
        if (Physics.SphereCast(PlayerController.Instance.FPSCameraPoint, AssistedTargetingRadius,
            m_FPSCamera.forward, out hit, Mathf.Infinity, EnemyMask))
        {
            m_CurrentFocusedEnemy = hit.collider.transform;
        }
        ClosestTarget = Physics.SphereCast(PlayerController.Instance.FPSCameraPoint, ClosestTargetingRadius,
            m_FPSCamera.forward, out hit, Mathf.Infinity, EnemyMask) ? hit.collider.GetComponentInParent<AgentEnemy>() : null;

        if (m_CurrentFocusedEnemy != null)
        {
            // A blocked enemy stays focused, so it still colours the crosshair, but it is not
            // tracked and gets no health-bar message.
            var blocked = Physics.Linecast(PlayerController.Instance.FPSCameraPoint, m_CurrentFocusedEnemy.position, Layer.Mask.CrosshairBlockers);
            m_CurrentTrackedEnemy = blocked ? null : m_CurrentFocusedEnemy;
        }
        else
        {
            m_CurrentTrackedEnemy = null;
        }

        m_Focusing = m_CurrentFocusedEnemy != null;
        m_Tracking = m_CurrentTrackedEnemy != null;

        if (m_CurrentTrackedEnemy)
            m_CurrentTrackedEnemy.SendMessageUpwards("ShowHealthBar", SendMessageOptions.DontRequireReceiver);
    }

    private void OnFire(bool fire)
    {
        if (!ScaleOnFire) return;
        // Firing counts only when the weapon is neither changing nor reloading; otherwise the
        // crosshair shrinks back.
        fire &= !(m_PlayerController.m_WeaponsCtrl.ChangingWeapon || m_PlayerController.m_WeaponsCtrl.ActiveWeapon.Reloading);
        // With a cached size of 100x100 and the default multipliers, firing tweens the size to
        // 150x150 over 1 second, and stopping tweens it back to 100x100 over 0.1 seconds.
        var s = m_CachedScale * MinMultiplierOnScale;
        var d = 0.1f;
        if (fire)
        {
            s = m_CachedScale * MaxMultiplierOnScale;
            d = 1f;
        }

        // ScaleOnFire, which is always true here, serves as the tween id, so each call kills the
        // previous size tween before starting a new one.
        DOTween.Kill(ScaleOnFire);
        DOTween.To(() => m_RectTransform.sizeDelta, (size) => m_RectTransform.sizeDelta = size, s, d).SetId(ScaleOnFire).Play ();
    }

    public bool IsAimEnemy()
    {
        return m_Tracking || m_CurrentFocusedEnemy;
    }
}
