/*
 * Marks the parts of a weapon model that WeaponFirearm.SpawnWeapon reads: FirePoint, where shots
 * start, and its WeaponEffect. Both come from serialized fields and have private setters.
 */
using UnityEngine;

public class WeaponModel : MonoBehaviour
{
    [SetProperty("FirePoint")]
    [SerializeField]
    Transform _FirePoint;

    [SetProperty("WeaponEffect")]
    [SerializeField]
    WeaponEffectBase _WeaponEffect;

    public Transform FirePoint
    {
        get { return _FirePoint; }
        private set { _FirePoint = value; }
    }

    public WeaponEffectBase WeaponEffect { get { return _WeaponEffect; } private set { _WeaponEffect = value; } }
}
