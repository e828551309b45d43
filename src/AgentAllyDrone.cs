/*
 * Controls a single ally drone that follows the player during forward moves and glides to a point
 * above the player when moving around. Awake publishes the instance, and Init subscribes to the
 * two movement messages. A version counter lets a newer message cancel a pending delayed move. The
 * drone registers only thinking and attack states. Its targeting fires rays at every enemy and
 * picks randomly among the ones hit.
 */
using DG.Tweening;
using Prime31.StateKit;
using UnityEngine;
using com.lanbenex;

public class AgentAllyDrone : AgentAlly
{
	public static AgentAllyDrone Instance { get; private set; }
	private AllyDroneFollow _followCompo;
	private int _moveVersion;
	
	public override Vector3 GetCurrentMoveTarget()
	{
		return transform.position;
	}

	protected override void Awake()
	{
		// Instance is set before base.Awake, so it already exists during base initialisation.
		Instance = this;
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Init()
	{
		_followCompo = GetComponent<AllyDroneFollow>();
		_followCompo.enabled = false;
		Messenger.AddListener<bool>("MoveForward", OnMove);
		Messenger.AddListener<bool>("MoveAround", OnMove);
		// Marking the messages permanent keeps these subscriptions when the messenger clears its
		// listeners.
		Messenger.MarkAsPermanent("MoveForward");
		Messenger.MarkAsPermanent("MoveAround");
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener<bool>("MoveForward", OnMove);
		Messenger.RemoveListener<bool>("MoveAround", OnMove);
	}

	private void OnMove(bool forward)
	{
		if (!IsAlive) return;

		if (forward)
		{
			transform.DOKill();
			// Bumping the version invalidates any pending delayed glide started by an earlier
			// move-around message.
			_moveVersion++;
			_followCompo.target = AgentPlayer.Player.Transform;
			_followCompo.anchorPosition = transform.position;
			_followCompo.enabled = true;
		}
		else if (_followCompo)
		{
			var version = ++_moveVersion;
			PersistentCoroutine.Timer(0.5f, () =>
            {
				// Version trace: this call captured 4, and a forward message within 0.5 s raises
				// it to 5, so the stale timer exits here and leaves following enabled.
				if (version != _moveVersion) return;
				_followCompo.enabled = false;
				var targetPos = AgentPlayer.Player.transform.position + new Vector3(0, (float)GlobalKeys.ALLY_DRONE_HEIGHT, 0);
				transform.DOMove(targetPos, 1f);
			}).Start();
		}
		
	}

	protected override void InitAiStateMachine()
	{
		StateMachine = new SKStateMachine<AgentAI>(this, new AIThinkingState());
		StateMachine.addState(new AllyAttackState());
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void OnSpawned()
	{
		base.OnSpawned();
		StartCoroutine(SetAllyMaxHp());
	}
	
	private System.Collections.IEnumerator SetAllyMaxHp()
	{
		yield return new WaitForEndOfFrame();
		// MaxHP comes from the ally model's HP attribute, one frame after spawn.
		MaxHP = AllyComponent.AllyModel.CurrentParam(AllyModel.Attributes.HP);
		yield return 0;
	}

	public override void ChangeToAiAttackState()
	{
		base.ChangeToAiAttackState();
	}
	
	public override Agent FindAttackTarget()
	{
		if (AgentEnemy.IsPresetEnemy)
		{
			return null;
		}
		
		var agentEnemies = new System.Collections.Generic.List<AgentEnemy>(AgentEnemy.AgentEnemies.Values);
		var targets = new System.Collections.Generic.List<AgentEnemy>();
		// Rays start one unit above the drone's body.
		var atkStart = (BodyPosition + Vector3.up);

		var i = agentEnemies.Count;
		while (--i >= 0)
		{
			var atkEnd = agentEnemies[i].BodyPosition;
			RaycastHit hit;
			// The first collider on the ally blocker mask within 100 units decides the hit, so an
			// enemy is only chosen if it is the first thing the ray strikes. An enemy struck by
			// several rays is added several times and is picked more often.
			if (Physics.Raycast(atkStart, atkEnd - atkStart, out hit, 100f,
					Layer.Mask.FriendlyBulletBlockersForAlly))
			{
				var enemy = hit.transform.GetComponentInParent<AgentEnemy>();
				if (enemy)
				{
					targets.Add(enemy);
				}
			}
		}

		// 随机优先攻击
		if (targets.Count > 0)
		{
			// The int Range excludes its upper bound, so any index from 0 to Count-1 can be
			// picked.
			var index = UnityEngine.Random.Range(0, targets.Count);
			return targets[index];
		}
		return null;
	}
}
