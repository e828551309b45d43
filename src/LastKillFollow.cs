/*
 * Each frame, puts this object on the line between anchorPosition and the target, `distance` short
 * of the target, and faces it along that line. The distance grows 5% per frame until it reaches 7.
 */
using UnityEngine;

public class LastKillFollow : MonoBehaviour
{
    [SerializeField]
    public Vector3 anchorPosition;
    [SerializeField]
    public Transform target;
    [SerializeField]
    float rotationDamping;
    [SerializeField]
    float heightDamping;
    Vector3 pos;

    [SerializeField]
    private float distance = 0.3f;
    [SerializeField]
    private float height = 5.0f;
    void Start()
    {

    }
    void LateUpdate()
    {
        if (!target) return;

        pos = target.position;
        // Starting from 0.3 and multiplying by 1.05 per frame, distance passes 7 after about 65
        // frames and then stops growing.
        if (distance < 7)
        {
            distance = distance * 1.05f;
        }
        transform.position = pos - (pos - anchorPosition).normalized * distance;
        transform.rotation = Quaternion.LookRotation(pos - anchorPosition);
    }

}
