/*
 * Scales a force by 1.2 / TimeManager.TimeScale - 0.2, so scale 1 leaves it unchanged and scale
 * 0.5 multiplies it by 2.2.
 */
using UnityEngine;

internal static class PhysicsUtils
{

    public static Vector3 CorrectForceSize(Vector3 force)
    {
        float movementRatio = 1.2f / (TimeManager.TimeScale) - 0.2f;
        force *= movementRatio;
        return force;
    }


}
