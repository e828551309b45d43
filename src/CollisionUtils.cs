using UnityEngine;

public class CollisionUtils
{
    public static int CompareHits(RaycastHit x, RaycastHit y)
    {
        // CompareTo implements 1, 0, or -1 for us based on the comparison of the floats
        return x.distance.CompareTo(y.distance);
    }

    public static GameObject FirstCollisionOnRay(Ray ray, float distance, GameObject ignoreGO)
    {
        // RaycastAll returns hits in no set order, hence the sort.
        RaycastHit[] hits = Physics.RaycastAll(ray, distance);

        // Sort the hits by distance
        if (hits.Length > 1)
        {
            System.Array.Sort(hits, new System.Comparison<RaycastHit>(CompareHits));
        }

        // Find the first element in the sorted list that is actually colliding with the collider
        for (int i = 0; i < hits.Length; i++)
        {
            // The hit transform is the Rigidbody's when one exists, so ignoreGO is matched against
            // that object.
            var go = hits[i].transform.gameObject;
            // Triggers and ignoreGO are skipped; the nearest remaining hit wins.
            if (go != ignoreGO && !hits[i].collider.isTrigger)
            {
                return go;
            }
        }

        // None of the colliders hit by the raycast qualifies
        return null;
    }
}
