/*
 * Weapon contract: setup from a GunModel and spawn point, firing at a point or plainly, forced
 * fire start and stop, and the CanFire and IsReady flags.
 */
using UnityEngine;

public interface IWeaponHandler
{
    bool CanFire { get; set; }
    bool IsReady { get; }

    Transform FirePoint { get; }

    void Fire();
    void Fire(Vector3 dest);

    void StartForceFire(Vector3 dest);
    void StopForceFire();

    void InitWeapon(GunModel setting, Transform spawnTransform, bool isPlayer = false);

    void Loaded();

}
