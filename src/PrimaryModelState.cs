/// <summary>
/// Primary-weapon model state that begins only while a UIModelState instance exists, registering
/// itself first.
/// </summary>
public class PrimaryModelState : AbstractGunModelState {
    protected override ItemTypes Type { get { return ItemTypes.PrimaryWeapon; } }
    public override void begin() {
        if (UIModelState.Instance) {
            UIModelState.Instance.CurrentModelState = this;
            base.begin();
        }
    }
}
