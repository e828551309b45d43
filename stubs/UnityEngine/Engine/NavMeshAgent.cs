// Stand-in for Unity 5's navigation agent (own code, not the engine's): no navigation mesh; the agent
// walks in a straight line to its destination at `speed` (game time) and stops within
// `stoppingDistance`, which ends the path. It moves in its Update and also catches up on the time
// since its last move whenever its path state is read, so polling callers see the same walk.
namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshAgent : Behaviour
    {
        public float angularSpeed = 120f;
        public int avoidancePriority = 50;
        public bool updateRotation = true;
        float m_Speed = 3.5f, m_StoppingDistance;

        [System.NonSerialized] Vector3 m_Destination;
        [System.NonSerialized] bool m_HasPath, m_Stopped, m_EverSet;
        [System.NonSerialized] float m_Stamp;

        public float speed { get { return m_Speed; } set { CatchUp(); m_Speed = value; } }
        public float stoppingDistance { get { return m_StoppingDistance; } set { CatchUp(); m_StoppingDistance = value; } }

        public bool hasPath { get { CatchUp(); return m_HasPath; } }
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }

        // Straight-line distance left to the destination; 0 before any destination was set.
        public float remainingDistance
        {
            get
            {
                CatchUp();
                return m_EverSet ? Vector3.Distance(transform.position, m_Destination) : 0f;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            CatchUp();
            m_Destination = target;
            m_EverSet = true;
            m_HasPath = true;
            return true;
        }

        public void Stop() { CatchUp(); m_Stopped = true; }
        public void Resume() { CatchUp(); m_Stopped = false; }

        void OnEnable() { m_Stamp = Time.time; }
        void OnDisable() { CatchUp(true); m_HasPath = false; }
        void Update() { CatchUp(); }

        // Walks for the game time since the last move (nothing while disabled, stopped or pathless;
        // force counts the time up to a disable that is happening now).
        void CatchUp(bool force = false)
        {
            float now = Time.time, dt = Mathf.Max(0f, now - m_Stamp);
            m_Stamp = now;
            if (!m_HasPath || transform == null || !(force || isActiveAndEnabled)) return;
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= m_StoppingDistance || dist < 1e-4f)
            {
                m_HasPath = false;
                return;
            }
            if (m_Stopped || dt <= 0f) return;
            Vector3 dir = to / dist;
            float step = Mathf.Min(m_Speed * dt, dist);
            transform.position = pos + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            if (dist - step <= m_StoppingDistance || dist - step < 1e-4f)
            {
                m_HasPath = false;
            }
        }
    }
}
