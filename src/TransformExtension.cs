/*
 * Transform extensions that forward to GameObjectUtils.FindChildByName, with GetChildComponent
 * then reading a component of type T from the child it finds.
 */
using UnityEngine;

public static class TransformExtension
{
    public static Transform FindChildByName(this Transform inTransform, string inName)
    {
        return GameObjectUtils.FindChildByName(inTransform, inName);
    }

    public static T GetChildComponent<T>(this Transform inTransform, string inName) where T : Component
    {
        return GameObjectUtils.FindChildByName(inTransform, inName).GetComponent<T>();
    }
}
