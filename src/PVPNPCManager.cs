/*
 * Places the opposing side's allies at the start of a PVP match. For each equipped ally it looks
 * up the enemy control point named "A" plus a 1-based number, then spawns a pooled "Enemy201"
 * object at that point's position and rotation. Instance is resolved through Singleton.
 */
using UnityEngine;

public class PVPNPCManager : MonoBehaviour
{
    [HideInInspector]
    public AgentAlly MineAlly1;
    [HideInInspector]
    public AgentAlly MineAlly2;
    [HideInInspector]
    public AgentEnemyAlly OtherAlly1;
    [HideInInspector]
    public AgentEnemyAlly OtherAlly2;
    [HideInInspector]
    public PVPAgentMinePlayer MineAgent;
    [HideInInspector]
    public PVPAgentOtherPlayer OtherAgent;

    public bool BeginGame;

    public AgentAI GetAttackTarget(AgentAI agent)
    {
        AgentAI target = null;
        return target;
    }

    public static PVPNPCManager Instance
    {
        get
        {
            return Singleton<PVPNPCManager>.Instance;
        }
    }

    private void Start()
    {
        InitEnemyAllys();
    }

    private void InitEnemyAllys()
    {
        var models = ItemsDataBase.Instance.GetEquipedAllies();
        DEBUG.Log("ssssssssssssssssssssss:" + models.Length);
        // Example: two equipped allies use points "A1" and "A2", and models[0] goes with "A1".
        for (int i = 1; i <= models.Length; i++)
        {
            GameObject point = LevelManager.Instance.GetEnemyControlPoint("A" + i);
            SpawnEnemyAlly(ChangeAllyToEnemy(models[i-1]), point.transform);
        }
    }

    private void SpawnEnemyAlly(EnemySetting setting, Transform point)
    {
        Transform tramsform = PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Spawn("Enemy201");
        tramsform.position = point.position;
        tramsform.rotation = point.rotation;
    }

    private EnemySetting ChangeAllyToEnemy(AllyModel mode)
    {
        return null;
    }
}
