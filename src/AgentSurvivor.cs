/*
 * Survivor hostage that adds the safe house to its attack points, gets knocked down by nearby
 * enemies and speaks localized lines as its health drops. While it is aimed at, Update scans a
 * small sphere near head height every fifth frame and switches to the under-attack state when it
 * finds an enemy. Once nothing aims at it, it restores its avoidance priority and goes back to
 * moving. Each health band triggers one damage dialog, tracked through beatenPercent. Leaving is
 * delayed so the safe message can be seen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AgentSurvivor : AgentHostage
{
    public int AimedCount { get; set; }

    private Collider[] colliders;

    private bool isKnockedDown;

    /// <summary>
    /// Avoidance priority captured in Awake so it can be restored after a knock-down sets it to 0.
    /// </summary>
    private int defaultPriority;

    private List<string> list = new List<string>();

    /// <summary>
    /// Upper bound of the next health band that will trigger a dialog; it is lowered to 0.5, 0.25
    /// or 0 as bands are reached.
    /// </summary>
    private float beatenPercent = 0.75f;

    protected override void Awake()
    {
        base.Awake();

        isKnockedDown = false;
        defaultPriority = NavMeshAgent.avoidancePriority;
    }

    protected override void Start()
    {
        base.Start();
        if (SafeHouse.Instance)
        {
            list.Clear();
            list.AddRange(this.EnemyComponet.AttackPoints);
            // The safe house's object name is appended after the existing attack points, so the
            // array is rebuilt from them on each Start.
            list.Add(SafeHouse.Instance.transform.name);
            this.EnemyComponet.AttackPoints = list.ToArray();
        }
    }

    protected override void InitAiStateMachine()
    {
        SetEnemySpawnPoint();
		// Wake-up is the initial state. SurvivorUnderAttackState is registered here so that
		// ChangeToUnderAttackState can switch to it.
		StateMachine = new Prime31.StateKit.SKStateMachine<AgentAI>( this, new AIWakeUpState() );
		StateMachine.addState( new HostageThinkingState() );
		StateMachine.addState( new AIHideState() );
		StateMachine.addState( new HostageInjuredState() );
		StateMachine.addState( new AIMoveState() );
		StateMachine.addState( new SurvivorUnderAttackState() );
		StateMachine.addState( new AISpecialState() );
    }

    protected override void Update()
    {
        base.Update();

        if (AimedCount > 0 && !isKnockedDown && Time.frameCount % 5 == 0)
        {
            // Sphere of radius 1 centred 1.5 units above the agent; any Enemy-layer collider whose
            // name does not start with Survivor knocks the agent down.
            colliders = Physics.OverlapSphere(transform.position + 1.5f * Vector3.up, 1f);
            if (colliders != null && colliders.Length > 0)
            {
                int index = colliders.Length;
                while (index > 0)
                {
                    index--;
                    if (colliders[index].gameObject.layer == Layer.Enemy && !colliders[index].name.StartsWith("Survivor"))
                    {
                        isKnockedDown = true;
                        NavMeshAgent.Stop();
                        NavMeshAgent.avoidancePriority = 0;
                        ChangeToUnderAttackState();
                        break;
                    }
                }
            }
        }

        // Recovery waits for the aim count to reach zero or below and is also checked only on
        // every fifth frame.
        if (AimedCount <= 0 && isKnockedDown && Time.frameCount % 5 == 0)
        {
            isKnockedDown = false;
            NavMeshAgent.avoidancePriority = defaultPriority;
            ChangeToAiMoveState();
        }
    }

    public virtual void ChangeToUnderAttackState()
    {
		StateMachine.changeState <SurvivorUnderAttackState>();
    }

    protected override void OnAgentTakeDamage()
    {
        // Example: from 0.75, a hit that leaves 0.6 hp falls in [0.5, 0.75), so one 75% line shows
        // and beatenPercent becomes 0.5; a later hit at 0.55 shows nothing. A drop straight to 0.2
        // jumps to the 25% line and sets it to 0, after which only hp at or below 0 matches again.
        if (CurrentHpPercent <= beatenPercent)
        {
            if (CurrentHpPercent < 0.25f)
            {
                beatenPercent = 0f;
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-survivor-2501"), HeadPoint, Color.white, 85, false);
                }
                else
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-survivor-2502"), HeadPoint, Color.white, 85, false);
                }
            }
            else if (CurrentHpPercent >= 0.25f && CurrentHpPercent < 0.5f)
            {
                beatenPercent = 0.25f;
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-survivor-5001"), HeadPoint, Color.white, 85, false);
                }
                else
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-survivor-5002"), HeadPoint, Color.white, 85, false);
                }
            }
            else if (CurrentHpPercent >= 0.5f && CurrentHpPercent < 0.75f)
            {
                beatenPercent = 0.5f;
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-survivor-7501"), HeadPoint, Color.white, 85, false);
                }
                else
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-survivor-7502"), HeadPoint, Color.white, 85, false);
                }
            }
        }
    }

    public override void OnAgentLeave()
    {
        HUDManager.Instance.ShowDialog(Localization.Get("msg-survivor-safe"), HeadPoint, Color.white, 85, false);
        // The base leave handling waits 2.5 s so the safe dialog is seen first.
        PersistentCoroutine.Timer(2.5f, () =>
        {
            base.OnAgentLeave();
        }).Start();
    }
}
