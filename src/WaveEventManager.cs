/*
 * Turns string wave events from Messenger into level targets, rope drops and pulls, and
 * reinforcements. Awake publishes the instance, sets start values and loads the rope prefab; Start
 * registers one listener per WaveEvent name, each receiving a message and a parameter string. Kill
 * and time events parse their parameter as an integer and pass it to WaveManager as the level
 * target, while rope events spawn or retract ropes and toggle WaveManager's IsRopePulled and
 * IsSkipAi flags.
 */
using UnityEngine;

public class WaveEventManager : MonoBehaviour
{
    public static WaveEventManager Instance { get; private set; }

    public int CheckCount { get; private set;}
    public int LimitedTime { get; private set; }
    public int CheckMarkedCount { get; private set; }

    private Transform _ropePrefab;
    public Transform RopeInstance { get; set; }
    public Transform HelicopterInstance { get; set; }

    void Awake()
    {
        Instance = this;
        CheckCount = 0;
        LimitedTime = -1;
        CheckMarkedCount = -1;
        RopeInstance = null;
        if (_ropePrefab == null)
        {
            _ropePrefab = ResourceManager.Load<Transform>("AIEnemy/Rope");

        }
    }

    void Start()
    {
        Messenger.AddListener<string, string>(WaveManager.WaveEvent.KillEnemiesCounted.ToString(), (msg, param) =>
        {
            // int.Parse throws on a parameter that is not a whole number, leaving CheckCount
            // unchanged.
            CheckCount = int.Parse(param);
            WaveManager.Instance.SetLevelTarget(CheckCount, WaveManager.WaveEvent.KillEnemiesCounted);
        });

        Messenger.AddListener<string, string>(WaveManager.WaveEvent.TimeLimited.ToString(), (msg, param) =>
        {
            LimitedTime = int.Parse(param);
            WaveManager.Instance.SetLevelTarget(LimitedTime, WaveManager.WaveEvent.TimeLimited);
        });

        Messenger.AddListener<string, string>(WaveManager.WaveEvent.KillMarkedEnemiesCounted.ToString(), (msg, param) =>
        {
            // CheckCount is set to -2 when the level counts marked enemies instead.
            CheckCount = -2;
            CheckMarkedCount = int.Parse(param);
            WaveManager.Instance.SetLevelTarget(CheckMarkedCount, WaveManager.WaveEvent.KillMarkedEnemiesCounted);
        });

        Messenger.AddListener<string, string>(WaveManager.WaveEvent.DropRope.ToString(), (msg, param) =>
        {
            WaveManager.Instance.IsRopePulled = false;
            // A leading "1" ties the rope to the helicopter; in both branches the first character
            // is stripped and the rest names the control point.
            if (param.StartsWith("1"))
            {

                // Unity's bool test fails for a missing or destroyed helicopter, and then only
                // IsSkipAi is set and no rope is spawned.
                if (HelicopterInstance)
                {
                    Transform spawnPoint = LevelManager.Instance.GetEnemyControlPoint(param.Substring(1)).transform;
                    Transform ropeObj = PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(_ropePrefab, spawnPoint.position, spawnPoint.rotation);
                    ropeObj.GetComponent<RopeController>().DoScaleTo(msg);
                    HelicopterInstance.GetComponent<AgentEnemyWarGear>().RelatedRope = ropeObj;
                }
                else
                {
                    WaveManager.Instance.IsSkipAi = true;
                }
            }
            else
            {
                // Ropes not tied to a helicopter are spawned and scaled the same way but linked to
                // nothing; an empty param throws at Substring(1).
                Transform spawnPoint = LevelManager.Instance.GetEnemyControlPoint(param.Substring(1)).transform;
                Transform ropeObj = PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(_ropePrefab, spawnPoint.position, spawnPoint.rotation);
                ropeObj.GetComponent<RopeController>().DoScaleTo(msg);
            }
        });

        Messenger.AddListener<string, string>(WaveManager.WaveEvent.PullRope.ToString(), (msg, param) =>
        {
            WaveManager.Instance.IsRopePulled = true;
            // Only RopeInstance is retracted and cleared; without one, IsSkipAi is reset instead.
            if (RopeInstance)
            {
                RopeInstance.GetComponent<RopeController>().DoScaleFrom();
                RopeInstance = null;
            }
            else
            {
                WaveManager.Instance.IsSkipAi = false;
            }
        });

        Messenger.AddListener<string, string>(WaveManager.WaveEvent.Reinforcement.ToString(), (msg, param) =>
        {
            AllyManager.Instance.PrepareReinforcement(param);
        });
    }
}
