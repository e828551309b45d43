/*
 * Tests whether a world point lies inside a box, capsule or sphere collider, and scales those
 * colliders' dimensions. Each test maps the point into the collider transform's local space
 * through its matrix. It then compares the point with the collider's unscaled center, size, radius
 * and height, so the transform's scale is applied by the matrix.
 */
using UnityEngine;

public class ColliderUtils
{
    public static bool PointInCollider(Vector3 Point, BoxCollider Box)
    {
        return PointInCollider(Point, Box, Box.transform);
    }

    public static bool PointInCollider(Vector3 Point, CapsuleCollider Capsule)
    {
        return PointInCollider(Point, Capsule, Capsule.transform);
    }

    public static bool PointInCollider(Vector3 Point, SphereCollider Sphere)
    {
        return PointInCollider(Point, Sphere, Sphere.transform);
    }

    public static bool PointInCollider(Vector3 Point, BoxCollider Box, Transform BoxTransform)
    {
        // Example: with size (2,2,2), a zero centre and local point (1,0.5,0), the half-size is 1,
        // so the point counts as inside; the boundary is inclusive.
        Vector3 P = BoxTransform.worldToLocalMatrix.MultiplyPoint(Point) - Box.center;
        var size = Box.size * 0.5f;
        return Mathf.Abs(P.x) <= size.x
            && Mathf.Abs(P.y) <= size.y
            && Mathf.Abs(P.z) <= size.z;
    }

    public static bool PointInCollider(Vector3 Point, CapsuleCollider Capsule, Transform CapsuleTransform)
    {
        Vector3 pos = CapsuleTransform.worldToLocalMatrix.MultiplyPoint(Point);
        Vector3 top = Vector3.zero;
        // Direction 0, 1 or 2 selects the local axis. Height 4 and radius 1 on y give a segment
        // from y=-1 to y=1, and point (0,1.8,0) lies 0.8 from (0,1,0), so it is inside.
        top[Capsule.direction] = Mathf.Max(0f, Capsule.height / 2 - Capsule.radius);
        Vector3 C = ClosestPoint.PointSegment(pos, Capsule.center - top, Capsule.center + top);
        Vector3 D = pos - C;
        return (D.sqrMagnitude <= Capsule.radius * Capsule.radius);
    }

    public static bool PointInCollider(Vector3 Point, SphereCollider Sphere, Transform SphereTransform)
    {
        Vector3 C = SphereTransform.worldToLocalMatrix.MultiplyPoint(Point) - Sphere.center;
        return (C.sqrMagnitude <= Sphere.radius * Sphere.radius);
    }

    public static void ScaleCollider(BoxCollider Box, float Scale)
    {
        Box.size = Box.size * Scale;
    }

    public static void ScaleCollider(CapsuleCollider Capsule, float Scale)
    {
        Capsule.radius = Capsule.radius * Scale;
        Capsule.height = Capsule.height * Scale;
    }

    /// <summary>
    /// Tries box, then capsule, then sphere, and returns false without changing anything for other
    /// collider types.
    /// </summary>
    public static bool ScaleCollider(Collider Coll, float Scale)
    {
        BoxCollider Box = Coll as BoxCollider;
        if (Box != null)
        {
            ScaleCollider(Box, Scale);
            return true;
        }
        CapsuleCollider Capsule = Coll as CapsuleCollider;
        if (Capsule != null)
        {
            ScaleCollider(Capsule, Scale);
            return true;
        }
        SphereCollider Sphere = Coll as SphereCollider;
        if (Sphere != null)
        {
            ScaleCollider(Sphere, Scale);
            return true;
        }
        return false;
    }

    public static void ScaleCollider(SphereCollider Sphere, float Scale)
    {
        Sphere.radius = Sphere.radius * Scale;
    }
}
