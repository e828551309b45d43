// The FORGE3D asset's own file (its effect types), moved from src/ to stand beside the F3DBeam stand-in.
using UnityEngine;

/// <summary>
/// Vulcan is 0 and the rest count up. WeaponEffectF3D sets beams to -1, outside this range.
/// </summary>
public enum F3DFXType
{
    Vulcan = 0,
    SoloGun,
    Sniper,
    ShotGun,
    Seeker,
    RailGun,
    PlasmaGun,
    PlasmaBeam,
    PlasmaBeamHeavy,
    LightningGun,
    FlameRed,
    LaserImpulse
}
