/*
 * Abstract base for a component that holds several CommonWeapon objects and shows one at a time.
 * CurrentWeaponIndex starts at -1 and only this class or a subclass can change it. Setting it to a
 * new value shows that weapon, hides the rest and then calls RefreshWeaponIconUI. IsReady,
 * ActiveWeapon and CurrentWeapon all read through that index, and Awake caches the transform and
 * Animator for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class WeaponController : MonoBehaviour
{
    #region Static Members

    #endregion

    #region Inspector Members
    [SetPropertyAttribute("WeaponSpawnTransform")]
    [SerializeField]
    protected Transform _weaponSpawnTransform;
    [SerializeField]
    protected List<string> _weaponID;
    #endregion

    #region Public Members
    public Transform Transform { get; protected set; }
    public bool ChangingWeapon { get; protected set; }
    public CommonWeapon[] Weapons { get; protected set; }
    /// <summary>
    /// False until CurrentWeaponIndex is set to 0 or more, since -1 is its start value.
    /// </summary>
    public bool IsReady { get { return CurrentWeaponIndex > -1; } }
    /// <summary>
    /// Null while not ready; otherwise the current entry is cast to PlayerWeaponFirearm, which
    /// requires that entry to be one.
    /// </summary>
    public PlayerWeaponFirearm ActiveWeapon { get { return IsReady ? (PlayerWeaponFirearm)Weapons[CurrentWeaponIndex] : null; } }

    public Transform WeaponSpawnTransform { get { return _weaponSpawnTransform; } set { _weaponSpawnTransform = value; } }
    public List<string> WeaponID { get { return _weaponID; } set { _weaponID = value; } }
    #endregion

    #region Private Members
    /// <summary>
    /// -1 means no weapon is chosen; IsReady and ActiveWeapon test for it.
    /// </summary>
    private int _currentWeaponIndex = -1;
    #endregion

    #region Protected Members
    protected Animator animator;
    #endregion

    #region Implements
    public int CurrentWeaponIndex
    {
        get { return _currentWeaponIndex; }
        protected set
        {
            // Assigning the same value does nothing, so visibility and the icon are not redone for
            // a repeated set.
            if (_currentWeaponIndex != value)
            {
                _currentWeaponIndex = value;

                // Walks from the last index down to 0 and shows only the matching entry. For
                // example, with 3 weapons and index 1, entries 2 and 0 get ShowWeapon(false) and
                // entry 1 gets true. Setting -1 hides them all. Weapons must be assigned before
                // this runs.
                int i = Weapons.Length;
                while (i-- > 0)
                    Weapons[i].ShowWeapon(i == _currentWeaponIndex);

                // Empty in this class, so only an override adds UI work; it runs only after the
                // index actually changes.
                RefreshWeaponIconUI();
            }
        }
    }

    public IWeaponHandler CurrentWeapon
    {
        // Unlike ActiveWeapon this has no IsReady guard: at index -1, Weapons[-1] throws
        // IndexOutOfRangeException, so test IsReady first.
        get { return Weapons[CurrentWeaponIndex].Weapon; }
    }

    /// <summary>
    /// Every subclass must supply this no-argument overload, while the indexed overload below does
    /// nothing unless overridden.
    /// </summary>
    public abstract void ChangeWeapon();

    protected virtual void Awake()
    {
        // Subclasses that override Awake must call base, or Transform and animator stay unset.
        Transform = transform;
        // Null when this GameObject has no Animator component.
        animator = GetComponent<Animator>();
    }

    protected virtual void Start()
    {

    }

    public virtual void ChangeWeapon(int index)
    {

    }

    protected virtual void DoEndChangeWeapon()
    {

    }

    protected virtual void RefreshWeaponIconUI()
    {
        
    }

    #endregion
}
