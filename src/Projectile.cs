using com.lanbenex;
using UnityEngine;

/// <summary>
/// A pooled shot moved by ProjectileManager. Real (the player's shot along the camera line) and
/// Normal (NPC shots) fly up to MaxRange and hit through HitZones; a Shadow is only the visible
/// copy from the muzzle to the aim point and never hits.
/// </summary>
public class Projectile : MonoBehaviour
{
    public enum Type
    {
        Real,
        Shadow,
        Normal,
    }

    protected Type mType;
    protected Projectile mReal;

    private Vector3 m_Position;
    private Vector3 m_Direction;
    private Vector3 m_End;
    private float m_Travelled;
    private float m_HitDistance;
    private bool m_Finished;

    public bool hitIgnored;
    public bool hitProcessed;

    public ProjectileInitSettings Settings { get; private set; }
    public Transform Transform { get; private set; }
    public string ProjectileBulletName { get; set; }

    public Agent Agent { get { return Settings.Agent; } }
    public float Impuls { get { return Settings.Impuls; } }
    public E_DamageType DamageType { get { return Settings.DamageType; } }
    public string WeaponID { get { return Settings.WeaponID; } }

    /// <summary>
    /// Full damage up to EffectiveRange, then falling linearly to MaxRangeDamage at MaxRange.
    /// </summary>
    public float Damage
    {
        get
        {
            if (m_HitDistance <= Settings.EffectiveRange || Settings.MaxRange <= Settings.EffectiveRange)
            {
                return Settings.Damage;
            }
            float t = (m_HitDistance - Settings.EffectiveRange) / (Settings.MaxRange - Settings.EffectiveRange);
            return Mathf.Lerp(Settings.Damage, Mathf.Min(Settings.Damage, Settings.MaxRangeDamage), t);
        }
    }

    public virtual void Awake()
    {
        Transform = transform;
    }

    public virtual void ProjectileInit(Vector3 startPos, Vector3 endPos, Vector3 dir, ProjectileInitSettings inSettings, Type type, Projectile real = null)
    {
        Settings = inSettings;
        mType = type;
        mReal = real;
        m_Position = startPos;
        m_Direction = dir.normalized;
        m_End = endPos;
        m_Travelled = m_HitDistance = 0f;
        m_Finished = false;
        hitIgnored = hitProcessed = false;

        Transform.position = startPos;
        if (m_Direction != Vector3.zero)
        {
            Transform.rotation = Quaternion.LookRotation(m_Direction);
        }
    }

    public virtual void ProjectileDeinit()
    {
        m_Finished = true;
        mReal = null;
    }

    public bool IsFinished()
    {
        return m_Finished;
    }

    public void ProjectileUpdate(float deltaTime)
    {
        if (m_Finished)
        {
            return;
        }

        float step = Settings.Speed * deltaTime;
        // The shadow stops at the aim point; the others at their range.
        float left = mType == Type.Shadow ? Vector3.Distance(m_Position, m_End) : Settings.MaxRange - m_Travelled;
        bool last = step >= left;
        if (last)
        {
            step = Mathf.Max(left, 0f);
        }

        if (mType != Type.Shadow && step > 0f)
        {
            HitList hits = HitDetection.RayCast(m_Position, m_Direction, step, true);
            for (int i = 0; i < hits.Count; i++)
            {
                HitInfo hit = hits[i];
                if (Settings.Ignore(hit) || (hit.hitZone == null && hit.inTrigger))
                {
                    continue;
                }
                if (hit.hitZone != null)
                {
                    hitIgnored = hitProcessed = false;
                    m_HitDistance = m_Travelled + hit.distance;
                    hit.hitZone.OnProjectileHit(this, hit);
                    // The shooter's own zones let the shot pass on.
                    if (hitIgnored)
                    {
                        continue;
                    }
                }
                if (ProjectileEffectManager.Instance)
                {
                    ProjectileEffectManager.Instance.SpawnProjectileEffect(this, hit);
                }
                Move(hit.distance);
                m_Finished = true;
                HitDetection.Reset();
                return;
            }
            // The pooled hits are not kept past this update.
            HitDetection.Reset();
        }

        Move(step);
        m_Finished = last;
    }

    private void Move(float distance)
    {
        m_Position += m_Direction * distance;
        m_Travelled += distance;
        Transform.position = m_Position;
    }
}
