/*
 * Activates the list entry at the given index and deactivates every other non-null entry, then
 * caches that entry's CompoDetailInfo for callers to fill in; an id outside the list's range
 * throws at the final lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompoController : MonoBehaviour
{
    public List<Transform> Transform;
    public CompoDetailInfo CompoDetail;

    public virtual void SetCompo(int id)
    {
        for (int i = 0; i < Transform.Count; i++)
        {
            if (i != id)
            {
                if(Transform[i] != null)
                    Transform[i].gameObject.SetActive(false);
            }
        }
        if (Transform[id] != null)
        {
            Transform[id].gameObject.SetActive(true);
            CompoDetail = Transform[id].GetComponent<CompoDetailInfo>();
        }
    }
}
