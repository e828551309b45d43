/*
 * Abstract base for weapons implementing IWeaponHandler. It caches its Transform and GameObject
 * and keeps the spawned model's visibility in step with its own enabled state. SpawnWeapon is a
 * coroutine that loads the prefab through ResourceManager, spawns it from the POOL_WILL_DESTROY
 * pool under a parent and sets IsReady once the model is placed. Firing, loading and
 * initialisation are left to subclasses.
 */
using System;
using System.Collections;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class WeaponBase : MonoBehaviour, IWeaponHandler
{
    public abstract WeaponSetting WeaponSetting { get; }

    public Transform WeaponModel { get; protected set; }

    public Transform Transform { get; protected set; }
    public GameObject GameObject { get; protected set; }

    protected bool m_CanFire = false;

    public virtual bool CanFire
    {
        get { return m_CanFire; }
        set { m_CanFire = value; }
    }

    public Transform FirePoint { get; protected set; }

    public WeaponEffectBase WeaponEffect { get; protected set; }

    private bool _isReady = false;

    public bool IsReady
    {
        get { return _isReady; }
    }

    public virtual void Awake()
    {
        Transform = transform;
        GameObject = gameObject;
    }

    public virtual void OnEnable()
    {
        // The model is a separate object, so it is shown and hidden explicitly along with this
        // component.
        if (WeaponModel != null) WeaponModel.gameObject.SetActive(true);
    }

    public virtual void OnDisable()
    {
        if (WeaponModel != null) WeaponModel.gameObject.SetActive(false);
    }

    public virtual IEnumerator SpawnWeapon(Transform parent)
    {
        // IsReady stays false during the whole load, so callers can poll it until the model is in
        // place.
        _isReady = false;
        Transform prefab = null;

        while (prefab == null)
        {
            ResourceRequest request;

            // A parent named GunObject asks for the first-person prefab first.
            if (parent.name.Equals("GunObject"))
            {
                prefab =
                   ResourceManager.LoadAsync<Transform>(
                        WeaponSetting.PrefabFPPath,
                        out request);

                // Falls back to the regular prefab path only when the first-person load neither
                // returned a prefab nor started a pending request.
                if (prefab == null && request == null)
                {
                    prefab =
                      ResourceManager.LoadAsync<Transform>(
                               WeaponSetting.PrefabPath,
                               out request);
                }
            }
            else
            {
                prefab =
                    ResourceManager.LoadAsync<Transform>(
                             WeaponSetting.PrefabPath,
                             out request);
            }

            // Leaves the loop once a prefab is available, or when there is no request to wait on.
            if (prefab != null || request == null) break;

            // After the request finishes, the next pass calls the same load again to get the
            // prefab.
            yield return request;
        }

        if (prefab != null)
        {
            if (WeaponModel != null)
            {
                // A model spawned earlier goes back to the pool before the new one replaces it.
                PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(WeaponModel);
            }

            WeaponModel = PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(prefab);
            // Waits one frame after spawning before the model is parented and its transform is
            // reset.
            yield return null;

            // The model snaps to the parent's origin with identity rotation and unit scale.
            WeaponModel.SetParent(parent);
            WeaponModel.localPosition = Vector3.zero;
            WeaponModel.localRotation = Quaternion.identity;
            WeaponModel.localScale = Vector3.one;

            // Puts the model on the parent's layer.
            Layer.Set(WeaponModel.gameObject, parent.gameObject.layer, true);

            // Set only after the model is parented and positioned.
            _isReady = true;
        }
        else
        {
            // Reached when the loads ended without a prefab, in which case IsReady stays false and
            // WeaponModel is unchanged.
            DEBUG.LogError(string.Format("Empty weapon resource path {0}!", WeaponSetting.PrefabPath), null);
        }
    }

    public abstract void Fire();

    public abstract void Fire(Vector3 dest);

    public abstract void StartForceFire(Vector3 dest);

    public abstract void StopForceFire();

    public abstract void InitWeapon(GunModel setting, Transform spawnTransform, bool isPlayer = false);

    public abstract void Loaded();
}
