/*
 * Extension methods that forward point-inside tests and uniform scaling of box, capsule and sphere
 * colliders to ColliderUtils.
 */
using UnityEngine;

public static class ColliderExtension
{
    public static bool IsPointInside(this BoxCollider C, Vector3 P)
    {
        return ColliderUtils.PointInCollider(P, C);
    }

    public static bool IsPointInside(this CapsuleCollider C, Vector3 P)
    {
        return ColliderUtils.PointInCollider(P, C);
    }

    public static bool IsPointInside(this SphereCollider C, Vector3 P)
    {
        return ColliderUtils.PointInCollider(P, C);
    }

    public static void Scale(this BoxCollider C, float Scale)
    {
        ColliderUtils.ScaleCollider(C, Scale);
    }

    public static void Scale(this CapsuleCollider C, float Scale)
    {
        ColliderUtils.ScaleCollider(C, Scale);
    }

    /// <summary>
    /// Chosen only when the argument's static type is plain Collider. It dispatches on the type at
    /// runtime and logs a warning for any type other than box, capsule or sphere.
    /// </summary>
    public static void Scale(this Collider C, float Scale)
    {
        if (!ColliderUtils.ScaleCollider(C, Scale))
        {
            DEBUG.LogWarning("Not implemented for this collider type!");
        }
    }

    public static void Scale(this SphereCollider C, float Scale)
    {
        ColliderUtils.ScaleCollider(C, Scale);
    }
}
