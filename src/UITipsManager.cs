/*
 * Exposes the most recently awakened instance statically so other code can reach the wave and hit
 * tip displays.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITipsManager : MonoBehaviour
{
    public static UITipsManager Instance { get; private set; }

    public CentralTips WaveTips;
    public CentralTips HitTips;

    void Awake()
    {
        Instance = this;
    }
}
