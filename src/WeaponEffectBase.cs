/*
 * Abstract weapon effect, held by WeaponModel and driven by WeaponFirearm when firing and
 * stopping.
 */
using UnityEngine;

public abstract class WeaponEffectBase : MonoBehaviour
{
    public abstract void Refresh();

    public abstract void Spawned(object arg, bool lastKill = false);

    public abstract void Despawned(bool lastKill = false);

    public abstract void ShowFlare(bool isShow);
}
