using UnityEngine;

/// <summary>
/// The raid on an opponent's base ("jidimoshi1", beside GamingManager). The loading screen waits
/// for CanBeginJidi, set once the scene has started. The raid ends once: won when the last
/// defender is gone (dead defenders leave AgentEnemy.AgentEnemies), lost on "Jidi_Lose" (the
/// player died); the result screen reports it.
/// </summary>
public class JidiManager : MonoBehaviour
{
    public static JidiManager Instance { get; private set; }

    public JidiResultController ResultController;

    public bool CanBeginJidi { get; private set; }

    private bool _hasDefenders;
    private bool _isOver;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Messenger.AddListener("Jidi_Lose", OnLose);
        CanBeginJidi = true;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Jidi_Lose", OnLose);
    }

    void Update()
    {
        // Defenders appear after the scene starts, so victory waits until some were seen.
        if (AgentEnemy.AgentEnemies.Count > 0)
        {
            _hasDefenders = true;
        }
        else if (_hasDefenders)
        {
            EndRaid(true);
        }
    }

    void OnLose()
    {
        EndRaid(false);
    }

    void EndRaid(bool isVictory)
    {
        if (_isOver)
        {
            return;
        }
        _isOver = true;
        ResultController.DoPVPResult(isVictory);
    }
}
