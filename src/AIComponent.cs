using UnityEngine;

/// <summary>
/// The AI side of an agent: its settings, its weapon controller and the shooting calls the AI
/// states make through it.
/// </summary>
public class AIComponent : MonoBehaviour
{
    /// <summary>
    /// Set by whoever spawns the agent (wave, ally manager, PvP) before the spawn coroutine reads
    /// its HP at the end of the frame.
    /// </summary>
    public AISetting AISetting { get; set; }

    public Transform Transform { get; private set; }

    protected WeaponController wc;

    protected virtual void Awake()
    {
        Transform = transform;
        wc = GetComponent<WeaponController>();
    }

    /// <summary>
    /// How the agent may shoot at the target; the base always stands.
    /// </summary>
    public virtual AIAttackState.AttackStatus GetShootStatus(com.lanbenex.Agent shootTarget)
    {
        return AIAttackState.AttackStatus.Stand;
    }

    /// <summary>
    /// Fires the current weapon at dest; does nothing until the controller has a weapon.
    /// </summary>
    public virtual void StartForceFire(Vector3 dest)
    {
        if (wc && wc.IsReady)
        {
            wc.CurrentWeapon.StartForceFire(dest);
        }
    }

    public void StopForceFire()
    {
        if (wc && wc.IsReady)
        {
            wc.CurrentWeapon.StopForceFire();
        }
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }
}
