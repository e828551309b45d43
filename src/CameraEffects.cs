/*
 * Enables a camera and its effect components only while CameraEffectsCall requests are registered,
 * and gives the camera the depth of the newest one. Static Add and Remove forward to the instance
 * stored in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraEffects : MonoBehaviour
{
    /// <summary>
    /// Sentinel depth; the camera is enabled only for depths above it.
    /// </summary>
    private const float disable = -100;
    public MonoBehaviour[] effects;
    private static CameraEffects instance;
    private Camera mCamera;
    private List<CameraEffectsCall> calls;
    private void Awake()
    {
        instance = this;
        mCamera = GetComponent<Camera>();
        calls = new List<CameraEffectsCall>();
    }
    void Start()
    {
        doRender(disable);
    }
    /// <summary>
    /// Does nothing when the effects array is empty or the depth is unchanged, so in those cases
    /// Start leaves the camera as it is.
    /// </summary>
    private void doRender(float depth)
    {
        if (effects.Length > 0 && mCamera.depth != depth)
        {
            mCamera.enabled = (mCamera.depth = depth) > disable;
            foreach (var effect in effects)
            {
                effect.enabled = mCamera.enabled;
            }
        }
    }
    public void add(CameraEffectsCall call)
    {
        // Duplicate registrations are ignored, and the newly added call's depth is applied.
        if (!calls.Contains(call))
        {
            calls.Add(call);
            doRender(calls.Count<=0?disable:call.depth);
        }
    }
    public void remove(CameraEffectsCall call)
    {
        if (calls.Contains(call))
        {
            calls.Remove(call);
            // After a removal, the most recently added remaining call sets the depth; an empty
            // list disables the camera.
            doRender(calls.Count <= 0 ? disable : calls[calls.Count - 1].depth);
        }
    }
    public static void Add(CameraEffectsCall call)
    {
        instance.add(call);
    }
    public static void Remove(CameraEffectsCall call)
    {
        instance.remove(call);
    }
}
