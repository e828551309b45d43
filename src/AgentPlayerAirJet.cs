/*
 * Player agent that switches an optional air-jet effect object on or off, and hides it after the
 * base death handling runs.
 */
using UnityEngine;

public class AgentPlayerAirJet : AgentPlayer
{
    public GameObject AirJetFx;

    public override void OnAgentDead()
    {
        base.OnAgentDead();
        HideAirJetFx();
    }

    public void ShowAirJetFx()
    {
        if (AirJetFx)
        {
            AirJetFx.SetActive(true);
        }
    }

    public void HideAirJetFx()
    {
        if (AirJetFx)
        {
            AirJetFx.SetActive(false);
        }
    }
}
