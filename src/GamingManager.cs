using UnityEngine;

/// <summary>
/// The level being played, one per level scene (the PVP and base scenes carry PVPManager or
/// JidiManager beside it). It notes the experience and score the player starts with, so the
/// result screens show what this level added; in a map level it starts the level's missions; and
/// it moves the HUD between playing, pause, missions, victory and loss.
/// </summary>
public class GamingManager : MonoBehaviour
{
    public static GamingManager Instance { get; private set; }

    public GamingUIManager UIManager;

    /// <summary>
    /// The result screens under the HUD's Result group, hidden until the level ends (each sends
    /// its result when it starts).
    /// </summary>
    public GameObject VictoryResult;
    public GameObject LooseResult;

    /// <summary>
    /// Whether the gaming controls take taps; off once the gaming state ends.
    /// </summary>
    public bool CanClickGamingUI { get; set; }

    public int OriginalExperience { get; private set; }
    public int OriginalTotalScore { get; private set; }

    void Awake()
    {
        Instance = this;
        OriginalExperience = DataCollector.Query(DataType.Exp).Value;
        OriginalTotalScore = DataCollector.Query(DataType.Score).Value;
    }

    void Start()
    {
        if (GetComponent<PVPManager>() == null && GetComponent<JidiManager>() == null)
        {
            // The missions the map listed for this level ("chapter-number-type").
            MissionManager.Instance.AddCurrentLevelMissions(GameManager.CurrentPlayingLevelId);
            MissionManager.Instance.StartOneGame();
            // A started challenge level uses one of the day's tries (ChallengeViewPage reads the count).
            if (GameManager.LevelMode == GameManager.GameMode.Challenge) MissionController.Instance.Collect(MissionController.MissionGroup.Daily, MissionController.MissionName.PlayChallengeGame);
        }
        CanClickGamingUI = true;
    }

    public void Pause()
    {
        TimeManager.PauseTime();
        UIManager.StateMachine.changeState<GamingUIStatePause>();
    }

    public void Resume()
    {
        TimeManager.UnpauseTime();
        // The missions panel stopped time itself; closing it gives the kept scale back.
        if (UIManager.StateMachine.currentState is GamingUIStateMission && MissionInGame.Instance) Time.timeScale = MissionInGame.Instance.OriginalTimeScale;
        UIManager.StateMachine.changeState<GamingUIStateGaming>();
        CanClickGamingUI = true;
    }

    public void ShowMissions()
    {
        UIManager.StateMachine.changeState<GamingUIStateMission>();
        MissionInGame.Instance.ShowMissions();
    }

    public void Victory()
    {
        MissionManager.Instance.FinishOneGame();
        VictoryResult.SetActive(true);
        UIManager.StateMachine.changeState<GamingUIStateVictory>();
    }

    public void Loose()
    {
        MissionManager.Instance.StopOneGame();
        LooseResult.SetActive(true);
        UIManager.StateMachine.changeState<GamingUIStateLoose>();
    }
}
