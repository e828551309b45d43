using System;
using UnityEngine;

/// <summary>
/// The take-down parts of a boss (its mechanical arms), worked through a sequence of steps: a step
/// lasts until the boss's HP falls to its Value (a fraction of MaxHP) or for Value seconds, and
/// while it lasts a hit on one of its Parts takes the boss down.
/// </summary>
public class BossPartsStates : MonoBehaviour
{
    public enum StepType
    {
        HP,
        Time
    }

    [Serializable]
    public class Step
    {
        public StepType Type;
        public float Value;
        public HitZone[] Parts = new HitZone[0];
    }

    public Step[] Sequence = new Step[0];

    /// <summary>
    /// The running step; -1 before the first and after a despawn.
    /// </summary>
    public int CurrentStateSequenceIndex { get; set; }

    public Step CurrentStep
    {
        get
        {
            return CurrentStateSequenceIndex >= 0 && CurrentStateSequenceIndex < Sequence.Length ? Sequence[CurrentStateSequenceIndex] : null;
        }
    }

    void Awake()
    {
        CurrentStateSequenceIndex = -1;
    }

    public bool isTakeDownDamageAblePart(HitZone zone)
    {
        Step step = CurrentStep;
        return step != null && zone != null && Array.IndexOf(step.Parts, zone) >= 0;
    }

    /// <summary>
    /// Knocks the living boss down at once (a BossHitZone with TakeDownOnDamage).
    /// </summary>
    public void TakeDown()
    {
        AgentEnemy enemy = GetComponent<AgentEnemy>();
        if (enemy.StateMachine != null)
        {
            enemy.StateMachine.changeState<EnemyTakeDownState>();
        }
    }
}
