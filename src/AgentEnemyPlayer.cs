/*
 * Runs a jet enemy that stands in for a rival player in PVP or Jidi matches. InitAiStateMachine
 * builds its state machine from player-specific thinking, attack and hide states, and the ChangeTo
 * methods switch between them. OnAgentDead stops the AI, then either broadcasts a PVP victory or
 * drops the enemy from the shared enemy dictionary.
 */
using com.lanbenex;
using Prime31.StateKit;
using System.Collections.Generic;
using UnityEngine;

public class AgentEnemyPlayer : AgentEnemyAirJet
{

	// Use this for initialization
	protected override void Start()
	{

		ExplosionTargets = GetComponentsInChildren<HitZone>();
		// Needs AiComponet to be an EnemyPlayerComponet; otherwise the cast gives null and reading
		// MaxArmor throws.
		MaxArmor = (AiComponet as EnemyPlayerComponet).MaxArmor;
		CurrentArmor = MaxArmor;
	}

	public override void ShowEnemyTag()
	{
		// The tag is built once per spawn; InitAiStateMachine clears this flag. It is set even
		// when TagBarManager is null, so no later retry happens.
		if (!HasInitializeTag)
		{
			if (!IsAlive)
				return;
			// Show Tag Bar
			if (TagBarManager != null)
			{
				// A JidiManager on the gaming manager means a Jidi match, so the Jidi opponent's
				// name and level are shown. Otherwise the PVP rank data is used.
				if (GamingManager.Instance.GetComponent<JidiManager>() != null)
				{
					TagBarManager.ShowTagBar(1, GlobalSettingManager.Instance.JidiAgainst.playerInfo.name, "LV:" + GlobalSettingManager.Instance.JidiAgainst.playerInfo.level
					, HeadPoint, Color.yellow, Color.white, 85, CurrentHpPercent);
				}
				else
				{
					TagBarManager.ShowTagBar(1, GlobalSettingManager.Instance.PvpRank.playerName, "LV:" + GlobalSettingManager.Instance.PvpRank.LV
					, HeadPoint, Color.yellow, Color.white, 85, CurrentHpPercent);
				}
			}
			HasInitializeTag = true;
		}
	}

	public List<Agent> FindAttackTargets()
	{
		var explodeRangeEnemies = new List<Agent>(AllyManager.Instance.Allies.ToArray());
		explodeRangeEnemies.Add(AgentPlayer.Player);
		// Returns null, not an empty list, when every ally and the player are dead.
		explodeRangeEnemies.RemoveAll(x => !x.IsAlive);
		if (explodeRangeEnemies.Count > 0)
			return explodeRangeEnemies;

		return null;
	}

	public override void OnAgentDead()
	{
        // PVP is checked first. When neither PVP is running nor a JidiManager exists, death does
        // nothing here.
        if (PVPManager.Instance!=null && PVPManager.Instance.CanBeginPVP)
        {
            StateMachine = null;
            if (NavMeshAgent != null)
                NavMeshAgent.Stop();
            // ANIMATION
            GetComponent<Animator>().SetTrigger(GlobalKeys.ANIMATOR_HASH_DYING);
            Messenger.Broadcast("PVP_Victory");
        }
        else if(JidiManager.Instance!=null)
        {
            StateMachine = null;
            if (NavMeshAgent != null)
                NavMeshAgent.Stop();
            // ANIMATION
            GetComponent<Animator>().SetTrigger(GlobalKeys.ANIMATOR_HASH_DYING);
            // UPDATE AI DICTIONARY
            if (AgentEnemy.AgentEnemies.ContainsKey(GameObject))
            {
                AgentEnemy.AgentEnemies.Remove(GameObject);
            }
        }
	}

	protected override void InitAiStateMachine()
	{
		HasInitializeTag = false;
		SetEnemySpawnPoint();
		CurrentMoveTargetIndex += 1;

		StateMachine = new SKStateMachine<AgentAI>(this, new AIWakeUpState());
		// Init States
		StateMachine.addState(new EnemyPlayerThinkingState());
		StateMachine.addState(new EnemyPlayerAttackState());
		StateMachine.addState(new EnemyPlayerHideState());
		StateMachine.addState(new EnemyInjuredState());
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());
		// The take-down state is added only when this agent has part states.
		if (PartsStates != null)
		{
			StateMachine.addState(new EnemyTakeDownState());
		}

        // Fixed values that overwrite whatever armor and HP were set before.
        MaxArmor = 2000;
        CurrentArmor = 2000;
        MaxHP = 2000;
        CurrentHP = 2000;
	}

	public override void ChangeToAiMoveState()
	{
		if (StateMachine != null)
			StateMachine.changeState<AIMoveState>();
	}

	public override void ChangeToAiAttackState()
	{
		if (StateMachine == null)
			return;
		// Preset enemies go through the thinking state instead of attacking directly.
		if (AgentEnemy.IsPresetEnemy)
			StateMachine.changeState<EnemyPlayerThinkingState>();
		else
			StateMachine.changeState<EnemyPlayerAttackState>();
	}

	public override void ChangeToAiHideState()
	{

		StateMachine.changeState<EnemyPlayerHideState>();
	}

	public override void ChangeToAiThinkState()
	{
		StateMachine.changeState<EnemyPlayerThinkingState>();
	}
}
