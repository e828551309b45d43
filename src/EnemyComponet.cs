using UnityEngine;

/// <summary>
/// Cover and attack-point logic for enemies, zombies and hostages: the points are enemy control
/// point names, the first being the spawn point.
/// </summary>
public class EnemyComponet : AIComponent
{
    public string[] AttackPoints { get; set; }

    public float CrouchShootHeight = 1;
    public float StandShootHeight = 2.5f;

    /// <summary>
    /// False until the spawn point (index 0) has been handed out once; cleared on despawn and on
    /// enable.
    /// </summary>
    public bool IsSpawned { get; set; }

    /// <summary>
    /// Crouching first, then standing: a shot is allowed from the first height whose sphere cast
    /// is unobstructed, otherwise the agent hides.
    /// </summary>
    public override AIAttackState.AttackStatus GetShootStatus(com.lanbenex.Agent shootTarget)
    {
        Vector3 end = shootTarget.transform.position;
        Vector3 start = Transform.position + Vector3.up * CrouchShootHeight;
        if (!SphereCaseCheck(start, end))
        {
            return AIAttackState.AttackStatus.Crouch;
        }
        start = Transform.position + Vector3.up * StandShootHeight;
        if (!SphereCaseCheck(start, end))
        {
            return AIAttackState.AttackStatus.Stand;
        }
        return AIAttackState.AttackStatus.Hide;
    }

    /// <summary>
    /// True when something other than enemies and doors blocks within 3 units of the start.
    /// </summary>
    public bool SphereCaseCheck(Vector3 start, Vector3 target)
    {
        RaycastHit hit;
        return Physics.SphereCast(start, 0.3f, target - start, out hit, 3, ~(1 << Layer.Enemy | 1 << Layer.Door));
    }

    /// <summary>
    /// Index wraps modulo the point count; negatives clamp to 0. Index 0 (the spawn point) is
    /// returned only on the first call after spawning, later it maps to 1 when two points exist.
    /// An empty name gives the agent's own object.
    /// </summary>
    public GameObject GetAttackPoint(int index)
    {
        index = index >= 0 ? index : 0;
        var attackPointIndex = index % AttackPoints.Length;
        if (attackPointIndex == 0)
        {
            if (IsSpawned)
            {
                attackPointIndex = AttackPoints.Length >= 2 ? 1 : 0;
            }
            else
            {
                IsSpawned = true;
            }
        }
        var tag = AttackPoints[attackPointIndex];
        if (!string.IsNullOrEmpty(tag))
        {
            return LevelManager.Instance.GetEnemyControlPoint(tag);
        }
        return gameObject;
    }

    /// <summary>
    /// Compares on the ground plane within 0.2 units.
    /// </summary>
    public bool IsAtFirstAttackPoint(Transform trans)
    {
        return IsAt(trans, GetAttackPoint(1));
    }

    public bool IsAtLastAttackPoint(Transform trans)
    {
        return IsAt(trans, GetAttackPoint(AttackPoints.Length - 1));
    }

    private static bool IsAt(Transform trans, GameObject point)
    {
        var bottom = trans.position;
        var vector = point.transform.position;
        bottom.y = vector.y = 0;
        return Vector3.Distance(bottom, vector) < 0.2f;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        IsSpawned = false;
    }
}
