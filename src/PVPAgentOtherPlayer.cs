/// <summary>
/// The opposing side's fighter; it attacks the local one.
/// </summary>
public class PVPAgentOtherPlayer : PVPAgentBase
{
	protected override void Awake()
	{
		base.Awake();
		AgentType = E_AgentType.Enemy;
		PVPNPCManager.Instance.OtherAgent = this;
	}

	public override PVPAgentBase FindAttackTarget()
	{
		return PVPNPCManager.Instance.MineAgent;
	}
}
