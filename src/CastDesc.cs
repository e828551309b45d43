/*
 * Holds a cast's layers, origin, direction, length and radius, plus the reciprocal direction and
 * per-axis indices chosen by the sign of each component.
 */
using UnityEngine;

public class CastDesc
{
    public Vector3 Dir;
    public int IndexX;
    public int IndexY;
    public int IndexZ;
    public Vector3 InvDir;
    public int Layers;
    public float Length;
    public Vector3 Origin;
    public float Radius;

    public void Setup(int layers, Vector3 pos, Vector3 dir, float length, float radius = 0)
    {
        Layers = layers;
        Origin = pos;
        Dir = dir;
        Length = length;
        Radius = radius;
        InvDir.x = 1 / dir.x;
        InvDir.y = 1 / dir.y;
        InvDir.z = 1 / dir.z;

        // Without a radius the axes pick 0/1, 2/3 and 4/5, so dir (1,-1,0.5) gives 0, 3, 4; with a
        // radius each axis picks 0 or 1. A zero component divides to an infinity, and its sign
        // still makes the choice.
        if (Radius <= 0)
        {
            IndexX = InvDir.x > 0 ? 0 : 1;
            IndexY = InvDir.y > 0 ? 2 : 3;
            IndexZ = InvDir.z > 0 ? 4 : 5;
        }
        else
        {
            IndexX = InvDir.x > 0 ? 0 : 1;
            IndexY = InvDir.y > 0 ? 0 : 1;
            IndexZ = InvDir.z > 0 ? 0 : 1;
        }
    }
}
