/*
 * Base component for a weapon that caches its own GameObject and Transform in Awake, picks up an
 * IWeaponHandler from the same object, and shows or hides itself through ShowWeapon; subclasses
 * supply Init.
 */
using UnityEngine;

public abstract class CommonWeapon : MonoBehaviour
{
    public Transform Transform { get; set; }

    protected GameObject GameObject { get; set; }

    protected Animator Animator { get; set; }

    public IWeaponHandler Weapon { get; set; }

    public bool Armed { get; set; }

    protected virtual void Awake()
    {
        GameObject = gameObject;
        Transform = transform;

        // A handler assigned before Awake runs is kept, and the search runs only when none was
        // set.
        if (Weapon == null)
        {
            Weapon = GameObject.GetComponentWithInterface<IWeaponHandler>();
        }
    }

    protected virtual void Start()
    {
    }
    public abstract void Init(Transform weaponSpawnTransform, GunModel setting, Animator animator);

    protected virtual void Update()
    {
    }

    public virtual void ShowWeapon(bool isShow)
    {
        // Armed always mirrors the active state set here.
        Armed = isShow;
        GameObject.SetActive(isShow);
    }
}
