using UnityEngine;

/// <summary>
/// The first-person arms holding the gun. Its Animator plays the gun actions the player makes
/// (fire, reload, change weapon, run), and GunObject is where the player's weapons are spawned.
/// </summary>
public class PlayerGunManager : MonoBehaviour
{
    public static PlayerGunManager Instance { get; private set; }

    public Transform GunObject;

    private Animator _animator;

    private void Awake()
    {
        Instance = this;
        _animator = GetComponent<Animator>();
    }

    public void ChangeWeapon()
    {
        _animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON);
    }

    public void ShootAttack(bool attack)
    {
        _animator.SetBool(GlobalKeys.ANIMATOR_HASH_SHOOT_ATTACK, attack);
    }

    /// <summary>
    /// Plays the reload for the weapon's reload duration.
    /// </summary>
    public void Reload(float duration)
    {
        _animator.SetBool(GlobalKeys.ANIMATOR_HASH_RELOAD, true);
        CancelInvoke("EndReload");
        Invoke("EndReload", duration);
    }

    private void EndReload()
    {
        _animator.SetBool(GlobalKeys.ANIMATOR_HASH_RELOAD, false);
    }

    public void Run(bool run)
    {
        _animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, run);
    }
}
