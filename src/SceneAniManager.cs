using UnityEngine;

/// <summary>
/// The opening animation of a level and its own UI (child "UICamera", whose start button sits
/// under Downside/ButtonPanel). Levels without one have no instance.
/// </summary>
public class SceneAniManager : MonoBehaviour
{
    public static SceneAniManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }
}
