/*
 * Fills one mission row: the star shows only when the mission is done, next to its description and
 * its first reward value prefixed with a plus sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionResultController : MonoBehaviour 
{
    public Image Star;
    public Text MissionDesc;
    public Text MissionReward;

	public void SetMissionInfo(Mission mission)
    {
        Star.enabled = mission.IsDone();
        MissionDesc.text = mission.Description;
        this.MissionReward.text = string.Format("+{0:N0}", mission.Rewards[0].value);
    }
}
