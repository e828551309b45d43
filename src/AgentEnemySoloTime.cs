/*
 * An enemy with only thinking, move and special states, so attack requests fall back to thinking.
 * Each projectile hit slows time after the base hit handling. On removal it spawns its explosion,
 * credited to the player, hides itself and then runs the base removal.
 */
using UnityEngine;
using Prime31.StateKit;

public class AgentEnemySoloTime : AgentEnemy {
	
	public Explosion m_Explosion;
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void InitAiStateMachine()
	{
		SetEnemySpawnPoint();
		StateMachine = new SKStateMachine<AgentAI>(this, new AIWakeUpState());
		StateMachine.addState(new EnemyThinkingState());
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());
	}
	
	public override void ChangeToAiAttackState()
	{
		ChangeToAiThinkState();
	}
	
	
	public override void OnProjectileHit(Projectile projectile, HitZone hitZone = null, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
	{
		base.OnProjectileHit(projectile, hitZone, bodyPart, bodyPartDestroyed);
		TimeManager.SlowTime(0.1f, 6f, true);
	}
	
	protected override void DoRemoveEnemy()
	{
		if(m_Explosion)
		{
			// The explosion appears 1.5 units above the enemy's pivot.
			var obj = ProjectileEffectManager.Instance.GetExplosion(m_Explosion, this.transform.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
			obj.causer = AgentPlayer.Player;
		}
		gameObject.SetActive(false);
		base.DoRemoveEnemy();
	}
}
