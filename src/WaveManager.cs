using System.Collections;
using System.Collections.Generic;
using GameDataEditor;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Runs the waves of the level's WavesSettings: each wave's spawns are spread over its spawn
/// duration (AI units from the pool at their first point, events from their event settings), the next
/// wave starts WaveEndDuration after the last enemy is gone. The level is won by the kill that
/// meets its target (all waves cleared, or a kill count set by a wave event): that enemy gets the
/// last-kill camera, then "GameWin" is broadcast.
/// </summary>
public class WaveManager : MonoBehaviour
{
	/// <summary>
	/// Wave events; each name is also the message broadcast with (callback message, parameter).
	/// </summary>
	public enum WaveEvent
	{
		KillEnemiesCounted,
		TimeLimited,
		KillMarkedEnemiesCounted,
		DropRope,
		PullRope,
		Reinforcement,
		PlayerMoveForward,
		HelicopterCrashed,
	}

	public static WaveManager Instance { get; private set; }

	/// <summary>
	/// True from the kill that completes the level.
	/// </summary>
	public bool IsLastEnemy { get; private set; }
	public bool IsPlayerLastKill { get; set; }
	public int CurrentWaveIndex { get; set; }
	public bool IsRopePulled { get; set; }
	/// <summary>
	/// While set, AI spawns are skipped (a rope drop with no helicopter, a rope never pulled).
	/// </summary>
	public bool IsSkipAi { get; set; }

	private WaveModel[] _waves = new WaveModel[0];
	private bool _lastWaveSpawned;
	private int _levelTarget = -1;
	private WaveEvent _levelTargetType;

	void Awake()
	{
		Instance = this;
		// A negative count marks a new level; the first kill sets it to 1.
		AgentEnemy.EnemiesKilledCount = -1;
		AgentEnemy.MarkedEnemiesKilledCount = 0;
	}

	void Start()
	{
		WavesSettings settings = WavesSettingsManager.Construct().Get(LevelManager.Instance.WaveID);
		if (settings != null && settings.Waves != null)
		{
			_waves = settings.Waves;
		}
		AgentEnemy.OnEnemyDead += OnEnemyDead;
		StartCoroutine(RunWaves());
	}

	void OnDestroy()
	{
		AgentEnemy.OnEnemyDead -= OnEnemyDead;
		if (Instance == this)
		{
			Instance = null;
		}
	}

	IEnumerator RunWaves()
	{
		while (CurrentWaveIndex < _waves.Length)
		{
			int index = CurrentWaveIndex;
			WaveModel wave = _waves[index];
			if (UITipsManager.Instance)
			{
				UITipsManager.Instance.WaveTips.SetTips(CentralTips.Type.WaveTip, index + 1);
			}
			SpawnModel[] spawns = wave.Spawns ?? new SpawnModel[0];
			float interval = spawns.Length > 0 ? wave.WaveSpawnDuration / spawns.Length : 0f;
			for (int i = 0; i < spawns.Length; i++)
			{
				// No wait after the last spawn: a kill of the last unit right away must count as the last.
				if (i > 0 && interval > 0f)
				{
					yield return new WaitForSeconds(interval);
				}
				spawns[i].WaveLevel = wave.WaveLevel;
				Spawn(spawns[i]);
			}
			_lastWaveSpawned = index >= _waves.Length - 1;
			// A transport helicopter at its first attack point moves the index on: the next wave
			// (the one it brings) starts at once.
			while (AgentEnemy.AgentEnemies.Count > 0 && CurrentWaveIndex == index)
			{
				yield return null;
			}
			if (CurrentWaveIndex == index)
			{
				yield return new WaitForSeconds(wave.WaveEndDuration);
				CurrentWaveIndex++;
			}
		}
	}

	void Spawn(SpawnModel spawn)
	{
		if (spawn.Type == E_SpawnType.Event)
		{
			// The spawn names an event settings asset, which sends its message to WaveEventManager.
			EventSettingsManager.Construct().Get(spawn.ID).DoStartEvent();
			return;
		}
		string point = spawn.Points != null && spawn.Points.Length > 0 ? spawn.Points[0] : string.Empty;
		if (IsSkipAi)
		{
			return;
		}

		AISetting setting = SettingOf(spawn);
		if (!PoolManager.Pools.ContainsKey("POOL_WILL_DESTROY"))
		{
			PoolManager.Pools.Create("POOL_WILL_DESTROY");
		}
		Transform spawnPoint = LevelManager.Instance.GetEnemyControlPoint(point).transform;
		Transform unit = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(ResourceManager.Load<Transform>(setting.PrefabPath), spawnPoint.position, spawnPoint.rotation);
		AIComponent ai = unit.GetComponent<AIComponent>();
		ai.AISetting = setting;
		EnemyComponet enemy = ai as EnemyComponet;
		if (enemy != null)
		{
			enemy.AttackPoints = spawn.Points;
		}
	}

	/// <summary>
	/// The unit's settings at the spawn's level: zombies and enemy soldiers by their data key, other
	/// units from the item database.
	/// </summary>
	static AISetting SettingOf(SpawnModel spawn)
	{
		Dictionary<string, object> row;
		ZombieSetting zombie;
		if (GDEDataManager.Get(spawn.ID, out row) && "Zombie".Equals(row["_gdeSchema"])
			&& GDEDataManager.DataDictionary.TryGetCustom(spawn.ID, out zombie))
		{
			zombie.Level = spawn.Level > 0 ? spawn.Level : spawn.WaveLevel;
			zombie.Marked = spawn.Mark > 0;
			return zombie;
		}
		EnemySetting enemy;
		if (row != null && "Enemy".Equals(row["_gdeSchema"]) && GDEDataManager.DataDictionary.TryGetCustom(spawn.ID, out enemy))
		{
			enemy.Level = spawn.Level > 0 ? spawn.Level : spawn.WaveLevel;
			enemy.Marked = spawn.Mark > 0;
			return enemy;
		}
		return ItemsDataBase.Instance.GetAIData(spawn.ID);
	}

	/// <summary>
	/// Set by wave events: a kill count, a count of marked kills, or a time limit in seconds after
	/// which the level is lost.
	/// </summary>
	public void SetLevelTarget(int value, WaveEvent type)
	{
		_levelTarget = value;
		_levelTargetType = type;
		if (type == WaveEvent.TimeLimited)
		{
			StartCoroutine(TimeLimit(value));
		}
	}

	IEnumerator TimeLimit(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (!IsLastEnemy && !GameManager.IsGameOver)
		{
			GameManager.IsGameOver = true;
			Messenger.Broadcast("PlayerDying");
		}
	}

	bool IsLevelTargetMet()
	{
		if (_levelTarget >= 0 && _levelTargetType == WaveEvent.KillEnemiesCounted)
		{
			return AgentEnemy.EnemiesKilledCount >= _levelTarget;
		}
		if (_levelTarget >= 0 && _levelTargetType == WaveEvent.KillMarkedEnemiesCounted)
		{
			return AgentEnemy.MarkedEnemiesKilledCount >= _levelTarget;
		}
		return _lastWaveSpawned && AgentEnemy.AgentEnemies.Count == 0;
	}

	void OnEnemyDead(AgentEnemy enemy)
	{
		if (IsLastEnemy || GameManager.IsGameOver || !IsLevelTargetMet())
		{
			return;
		}
		IsLastEnemy = true;
		enemy.FocusOn(() => Messenger.Broadcast("GameWin"));
	}
}
