/*
 * Crosshair for PVP whose player-controller accessor returns the shared PlayerController.Instance.
 */
using UnityEngine;
using DG.Tweening;

public class PVPUGuiCrossHair : UGuiCrossHair
{
    protected virtual PlayerController m_PlayerController
    {
        get
        {
            return PlayerController.Instance;
        }
    }
}
