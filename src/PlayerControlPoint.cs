/*
 * Marks a spot the player can stand at. Awake caches its transform, and the point also holds a
 * start-point flag and the X and Y rotation limit pairs.
 */
using UnityEngine;

public class PlayerControlPoint : MonoBehaviour
{
    public Transform Transform { get; private set; }

    public bool startPoint = false;
    public Vector2 RotationXLimit = new Vector2(-360, 360);
    public Vector2 RotationYLimit = new Vector2(-90, 90);

    public void Awake()
    {
        this.Transform = base.transform;
    }
}
