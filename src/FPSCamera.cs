using UnityEngine;

/// <summary>
/// First-person camera whose local yaw and pitch stay inside the limits of the player's current
/// control point (LevelManager.SetCameraMinMax sets them; either order of the two ends is taken).
/// </summary>
public class FPSCamera : MonoBehaviour
{
    public Vector2 RotationYawLimit { get; set; }

    public Vector2 RotationPitchLimit { get; set; }

    void LateUpdate()
    {
        var euler = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3(Clamp(euler.x, RotationPitchLimit), Clamp(euler.y, RotationYawLimit), euler.z);
    }

    static float Clamp(float angle, Vector2 limit)
    {
        // Euler angles come as 0..360, so 350 is taken as -10.
        return Mathf.Clamp(Mathf.DeltaAngle(0, angle), Mathf.Min(limit.x, limit.y), Mathf.Max(limit.x, limit.y));
    }
}
