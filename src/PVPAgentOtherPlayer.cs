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

	/// <summary>
	/// The opponent's death wins the match, as AgentEnemyPlayer's does.
	/// </summary>
	public override void OnAgentDead()
	{
		base.OnAgentDead();
		Messenger.Broadcast("PVP_Victory");
	}
}
