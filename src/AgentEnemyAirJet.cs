/*
 * Toggles an optional jet effect object on and off, and turns it off when the agent dies.
 */
using UnityEngine;

public class AgentEnemyAirJet : AgentEnemy {

	public GameObject AirJetFx;
	
	public override void OnAgentDead()
	{
		base.OnAgentDead();
		HideAirJetFx();
	}
	
	public void ShowAirJetFx()
	{
		if(AirJetFx)
			AirJetFx.SetActive(true);
	}
	
	public void HideAirJetFx()
	{
		if(AirJetFx)
			AirJetFx.SetActive(false);
	}
}
