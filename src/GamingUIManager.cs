using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// The in-level HUD: the canvas groups of the gaming controls, the pause menu and the result, and
/// the StateKit machine whose GamingUIState* states fade them. It starts in the gaming state; the
/// machine runs on unscaled time so it keeps going while the game is paused.
/// </summary>
public class GamingUIManager : MonoBehaviour
{
    public CanvasGroup Gaming;
    public CanvasGroup Pause;
    public CanvasGroup Result;
    public GameObject WeaponButton;

    public SKStateMachine<GamingUIManager> StateMachine { get; private set; }

    void Awake()
    {
        StateMachine = new SKStateMachine<GamingUIManager>(this, new GamingUIStateGaming());
        StateMachine.addState(new GamingUIStatePause());
        StateMachine.addState(new GamingUIStateMission());
        StateMachine.addState(new GamingUIStateVictory());
        StateMachine.addState(new GamingUIStateLoose());
    }

    void Update()
    {
        StateMachine.update(Time.unscaledDeltaTime);
    }
}
