/*
 * AI component for the opposing PVP player. It picks a shooting pose by sphere-casting toward the
 * target from crouch height and from stand height. It also maps attack-order indices to named
 * control points. isSpawned makes the first wrap to slot 0 after each enable return point 0, while
 * later wraps return point 1.
 */
using UnityEngine;

public class PVPOtherPlayerComponet : AIComponent
{
    private EnemySetting _enemySettings;

    public EnemySetting EnemySetting
    {
        get
        {
            return _enemySettings;
        }
        set
        {
            _enemySettings = value;
            // Keeps the base AISetting in step with the typed setting.
            AISetting = value;
        }
    }

    public string[] AttackPoints { get; set; }

    public float CrouchShootHeight = 1;
    public float StandShootHeight = 2.5f;

    private bool isSpawned;

    public override AIAttackState.AttackStatus GetShootStatus(com.lanbenex.Agent shootTarget)
    {
        Vector3 _start;
        Vector3 _end = shootTarget.transform.position;
        _start = Transform.position + Vector3.up * CrouchShootHeight;
        // The cast reaches only 3 units, uses a 0.3 radius and ignores the Enemy and Door layers.
        // A free line from crouch height gives Crouch; otherwise stand height is tried, and if
        // both are blocked the result is Hide.
        if (!SphereCaseCheck(_start, _end))
        {
            return AIAttackState.AttackStatus.Crouch;
        }
        _start = Transform.position + Vector3.up * StandShootHeight;
        if (!SphereCaseCheck(_start, _end))
        {
            return AIAttackState.AttackStatus.Stand;
        }

        return AIAttackState.AttackStatus.Hide;
    }

    public bool SphereCaseCheck(Vector3 start, Vector3 target)
    {
        RaycastHit hit;
        return Physics.SphereCast(start, 0.3f, target - start, out hit, 3, ~(1 << Layer.Enemy | 1 << Layer.Door));
    }

    public GameObject GetAttackPoint(int index)
    {
        index = index >= 0 ? index : 0;
        // AttackPoints needs at least one entry, because the modulo divides by its length.
        // Example: with three points, index 3 and index 0 both wrap to 0. The first such call
        // after OnEnable returns point 0, and later calls return point 1.
        var _attackPointIndex = index % AttackPoints.Length;
        if (_attackPointIndex == 0)
        {
            if (isSpawned)
            {
                _attackPointIndex = AttackPoints.Length >= 2 ? 1 : 0;
            }
            else
            {
                isSpawned = true;
            }
        }
        var tag = AttackPoints[_attackPointIndex];
        if (!string.IsNullOrEmpty(tag))
        {
            return LevelManager.Instance.GetEnemyControlPoint(tag);
        }
        // An empty tag returns this component's own GameObject.
        return gameObject;
    }

    public bool IsAtFirstAttackPoint(Transform trans)
    {
        var buttomPosition = trans.position;
        // This goes through GetAttackPoint, so with a single attack point the index wraps to 0 and
        // can set isSpawned. Only horizontal distance counts, since y is zeroed on both positions,
        // and anything within 0.2 counts as arrived.
        var point = GetAttackPoint(1);
        var vector = point.transform.position;
        buttomPosition.y = vector.y = 0;
        if (Vector3.Distance(buttomPosition, vector) < 0.2f)
        {
            return true;
        }
        return false;
    }

    public bool IsAtLastAttackPoint(Transform trans)
    {
        var buttomPosition = trans.position;
        var point = GetAttackPoint(AttackPoints.Length - 1);
        var vector = point.transform.position;
        buttomPosition.y = vector.y = 0;
        if (Vector3.Distance(buttomPosition, vector) < 0.2f)
        {
            return true;
        }
        return false;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        isSpawned = false;
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }
}
