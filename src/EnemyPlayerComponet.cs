/// <summary>
/// The rival player in a level (AgentEnemyPlayer): an enemy with armour.
/// </summary>
public class EnemyPlayerComponet : EnemyComponet
{
    public float MaxArmor;
}
