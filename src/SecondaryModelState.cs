/*
 * Secondary-weapon model state that registers itself with UIModelState as current before the base
 * begin runs.
 */
using UnityEngine;

using Mathf = UnityEngine.Mathf;
using Resources = UnityEngine.Resources;

public class SecondaryModelState : AbstractGunModelState {
    protected override ItemTypes Type { get { return ItemTypes.SecondaryWeapon; } }

    public override void begin() {
        UIModelState.Instance.CurrentModelState = this;
        base.begin();
    }
}
