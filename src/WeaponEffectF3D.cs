/*
 * Weapon effect built on an F3DEffect GameObject that holds F3DBeam parts, plus an optional flare
 * object. Spawned aims it at a point, enables it and broadcasts OnSpawned. Despawned broadcasts
 * OnDespawned and disables it, but only when its lastKill flag matches the one given at spawn.
 * Disabling this component calls Despawned with lastKill false.
 */
using UnityEngine;

public class WeaponEffectF3D : WeaponEffectBase
{
    public GameObject F3DEffect;
    public GameObject F3DEffectFlare;
    private Transform mTransform = null;
    private bool isLastKill = false;

    void Awake()
    {
        this.mTransform = this.transform;
        F3DBeam[] tmp = this.transform.GetComponentsInChildren<F3DBeam>(true);
        foreach (F3DBeam bm in tmp)
        {
            // -1 matches no declared F3DFXType member, since they start at Vulcan = 0.
            bm.fxType = (F3DFXType)(-1);
        }
    }

    void OnDisable()
    {
        // Passes lastKill false, so an effect spawned with lastKill true is left as it is.
        this.Despawned();
    }

    #region Override
    public override void Refresh()
    {
        // Detaching first makes localScale one mean world scale one. SetParent then keeps the
        // world transform by default, so the effect stays at unit world scale whatever the
        // weapon's scale, and is then placed at the parent's origin with no rotation.
        Transform parent = mTransform.parent;
        mTransform.SetParent(null);
        mTransform.localScale = Vector3.one;
        mTransform.SetParent(parent);
        mTransform.localPosition = Vector3.zero;
        mTransform.localRotation = Quaternion.identity;
    }

    public override void Spawned(object arg, bool lastKill = false)
    {
        isLastKill = lastKill;
        // arg must be a boxed Vector3, or unboxing throws; WeaponFirearm passes a point one unit
        // from FirePoint along the shot direction.
        mTransform.LookAt((Vector3)arg);
        F3DEffect.SetActive(true);
        F3DEffect.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
    }

    public override void Despawned(bool lastKill = false)
    {
        // Same as isLastKill == lastKill: a last-kill spawn is cleared only by Despawned(true),
        // and any other spawn only by Despawned(false).
        if ((isLastKill && lastKill == true) || (!isLastKill && lastKill == false))
        {
            F3DEffect.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            F3DEffect.SetActive(false);
        }
    }

    public override void ShowFlare(bool isShow)
    {
        // The flare is optional, and Unity's object check skips one that is missing or destroyed.
        if (F3DEffectFlare)
        {
            F3DEffectFlare.SetActive(isShow);
        }
    }

    #endregion
}
