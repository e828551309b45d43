/*
 * Registers missions in one keyed table and drives their lifecycle: Stats are initialized in
 * Start, with Total missions started at once, while a level's missions are swapped in on demand
 * and replace any entry with the same key. One-game missions are started, stopped and finished as
 * a group, and FinishTotal finishes the cumulative ones and then saves collected data. Per-map
 * completion flags are cached in a separate table.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public const string TAG = "Mission";

    public List<Mission> Stats;
    public Dictionary<string, List<Mission>> AllLevelMissions = new Dictionary<string, List<Mission>>();
    public List<Mission> CurrentLevelMission = new List<Mission>();
    public List<LevelMission> GamingLevelMission = new List<LevelMission>();

    private readonly Dictionary<string, Mission> _all = new Dictionary<string, Mission>();

    private readonly Dictionary<string, int[]> _missionState = new Dictionary<string, int[]>();

    public static MissionManager Instance { get; private set; }

    private void Awake()
    {
        // A second manager leaves Instance and the data load untouched, but its own Start still
        // runs over its own Stats.
        if (Instance)
            return;
        Instance = this;
        // Loaded here, ahead of the Init calls made in Start.
        DataCollector.Load();
    }

    private void Start()
    {
        // The filter is evaluated lazily, so keys already registered, including duplicates later
        // in the list, are skipped.
        foreach (var stat in Stats.Where(stat => !_all.ContainsKey(stat.Key)))
        {
            stat.Init();
            _all.Add(stat.Key, stat);
            if (stat.Category == MissionCategory.Total)
                stat.Start(false);
        }
    }

    public Mission Query(MissionCategory category, MissionType type, string id = null)
    {
        var key = Mission.FormatKey(category, type, id);
        return _all.ContainsKey(key) ? _all[key] : null;
    }

    /// <summary>
    /// use for map mission
    /// </summary>
    public void AddCurrentLevelMissions(string levelId)
    {
        // Throws KeyNotFoundException for an unknown levelId; the list is shared, not copied.
        CurrentLevelMission = AllLevelMissions[levelId];
        foreach (var m in CurrentLevelMission)
        {
            m.Init();
            var key = Mission.FormatKey(m.Category, m.Type, m.ID);
            if (_all.ContainsKey(key))
                _all.Remove(key);
            _all.Add(key, m);
        }
    }

    public void AddMissionState(string mapId, int[] states)
    {
        if (_missionState.ContainsKey(mapId))
            _missionState.Remove(mapId);
        _missionState.Add(mapId, states);
    }

    public int[] GetMissionState(string mapId, string levelId)
    {
        if (_missionState.ContainsKey(mapId))
            return _missionState[mapId];
        // Fills one flag per mission (1 done, 0 not) for up to three missions and caches the array
        // under mapId, so later calls return it even for another levelId.
        var states = new int[3];
        var list = AllLevelMissions[levelId];
        for (var i = 0; i < list.Count; i++)
            states[i] = list[i].IsDoneSelf(levelId) ? 1 : 0;
        _missionState.Add(mapId, states);
        return states;
    }

    public void ClearMissionState()
    {
        _missionState.Clear();
    }

    public void StartOneGame()
    {
        foreach (var all in _all.Values)
            if (all.Category == MissionCategory.OneGame)
                all.Start(true);
    }

    public void StopOneGame()
    {
        foreach (var all in _all.Values)
            if (all.Category == MissionCategory.OneGame)
                all.Stop();
    }

    public void FinishOneGame()
    {
        foreach (var all in _all.Values)
            if (all.Category == MissionCategory.OneGame)
                all.Finish(true);
    }

    public void FinishTotal()
    {
        foreach (var all in _all.Values)
            if (all.Category == MissionCategory.Total)
                all.Finish(false);
        DataCollector.Save();
    }
}
