/// <summary>
/// Starts the lose, victory and boss camera animations from Messenger events that are subscribed
/// while the component is enabled. Each lose or win event hides the Gaming object. Only the first
/// such event that arrives while the opposite camera's object is inactive reports the result to the
/// player agent and starts its camera, because _canSetResult then stays cleared until the next
/// OnEnable. The boss camera runs only while the lose camera's object is inactive and leaves the
/// result flag untouched.
/// </summary>
public class SpecialAniManager : UnityEngine.MonoBehaviour
{
    public LooseCamera LooseCamera;
    public VictoryCamera VictoryCamera;
    public BossCamera BossCamera;
    public UnityEngine.GameObject Gaming;
    
    private bool _canSetResult;
    
    public void OnEnable()
    {
        _canSetResult = true;
        LooseCamera.gameObject.SetActive(false);
        VictoryCamera.gameObject.SetActive(false);
        BossCamera.gameObject.SetActive(false);

        Messenger.AddListener("PlayerDying", BeginPlayerLoseCamera);
        Messenger.MarkAsPermanent("PlayerDying");
        Messenger.AddListener("AllyDying", BeginAllyLoseCamera);
        Messenger.MarkAsPermanent("AllyDying");
        Messenger.AddListener("GameWin", BeginVictoryCamera);
        Messenger.MarkAsPermanent("GameWin");
        Messenger.AddListener<string>("Special_Enemy_Ani", BeginBossCamera);
        Messenger.MarkAsPermanent("Special_Enemy_Ani");
    }

	private void BeforeGameOver()
    {
        Gaming.SetActive(false);
    }

    private void AfterGameOver()
    {
        _canSetResult = false;
        ((AgentPlayerAirJetFP)AgentPlayer.Player).OnResult(false);

    }

    public void BeginPlayerLoseCamera()
    {
        BeforeGameOver();
        // A later lose or win event still hides Gaming but leaves the camera that is already
        // running alone.
        if(!VictoryCamera.gameObject.activeSelf && _canSetResult)
        {
            AfterGameOver();
            LooseCamera.BeginAni(true);
        }
        
    }

    public void BeginAllyLoseCamera()
    {
        BeforeGameOver();
        if (!VictoryCamera.gameObject.activeSelf && _canSetResult)
        {
            AfterGameOver();
            LooseCamera.BeginAni(false);
        }
    }

    public void BeginVictoryCamera()
    {
        BeforeGameOver();
        if (!LooseCamera.gameObject.activeSelf && _canSetResult)
        {
            AfterGameOver();
            VictoryCamera.BeginAni();
        }
    }

    public void BeginBossCamera(string path)
    {
        if (!LooseCamera.gameObject.activeSelf)
        {
            BossCamera.BeginAni(path);
        }
        
    }

    /// <summary>
    /// Unsubscribes all four handlers so a disabled manager ignores later events; OnEnable adds
    /// them again.
    /// </summary>
    public void OnDisable()
    {
        Messenger.RemoveListener("PlayerDying", BeginPlayerLoseCamera);
        Messenger.RemoveListener("AllyDying", BeginAllyLoseCamera);
        Messenger.RemoveListener("GameWin", BeginVictoryCamera);
        Messenger.RemoveListener<string>("Special_Enemy_Ani", BeginBossCamera);
    }

}
