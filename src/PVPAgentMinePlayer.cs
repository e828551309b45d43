/// <summary>
/// The local side's fighter; it attacks the opposing agent.
/// </summary>
public class PVPAgentMinePlayer : PVPAgentBase
{
	protected override void Awake()
	{
		base.Awake();
		AgentType = E_AgentType.Player;
		PVPNPCManager.Instance.MineAgent = this;
	}

	public override PVPAgentBase FindAttackTarget()
	{
		return PVPNPCManager.Instance.OtherAgent;
	}
}
