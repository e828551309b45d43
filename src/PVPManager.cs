using UnityEngine;

/// <summary>
/// The PVP match of the "PVP" scene, beside GamingManager. The loading screen waits for
/// CanBeginPVP, set once the scene has started. The match ends once: "PVP_Victory" (the opponent
/// died) or "PVP_Lose" (the player died) hands the outcome to the result screen.
/// </summary>
public class PVPManager : MonoBehaviour
{
    public static PVPManager Instance { get; private set; }

    public PVPResultController ResultController;

    public bool CanBeginPVP { get; private set; }

    private bool _isOver;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Messenger.AddListener("PVP_Victory", OnVictory);
        Messenger.AddListener("PVP_Lose", OnLose);
        CanBeginPVP = true;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("PVP_Victory", OnVictory);
        Messenger.RemoveListener("PVP_Lose", OnLose);
    }

    void OnVictory()
    {
        EndMatch(true);
    }

    void OnLose()
    {
        EndMatch(false);
    }

    void EndMatch(bool isVictory)
    {
        if (_isOver)
        {
            return;
        }
        _isOver = true;
        ResultController.DoPVPResult(isVictory);
    }
}
