// Stand-in for Unity Standard Assets' camera rigs (UnityStandardAssets.Cameras), own code: a follower with a
// target (the object tagged "Player" when none is set) that calls FollowTarget each LateUpdate, and a rig whose
// camera is its child camera and whose pivot is that camera's parent.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
        [SerializeField] protected Transform m_Target;
        [SerializeField] bool m_AutoTargetPlayer = true;

        public Transform Target { get { return m_Target; } }

        protected virtual void Start()
        {
            if (m_AutoTargetPlayer && m_Target == null)
            {
                var player = GameObject.FindGameObjectWithTag("Player");
                if (player != null) m_Target = player.transform;
            }
        }

        void LateUpdate() { FollowTarget(Time.deltaTime); }

        protected abstract void FollowTarget(float deltaTime);
    }

    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        protected Transform m_Cam;
        protected Transform m_Pivot;

        protected virtual void Awake()
        {
            var cam = GetComponentInChildren<Camera>();
            m_Cam = cam != null ? cam.transform : transform;
            m_Pivot = m_Cam.parent != null ? m_Cam.parent : transform;
        }
    }
}
