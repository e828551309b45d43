// Stand-in for Unity's ParticleSystem (own code, not the engine's): no particles are made; the
// system records whether it plays and keeps a playback clock from game time * playbackSpeed. A
// system emits for `duration` (always when it loops) and is alive until its last particle's
// `startLifetime` ends. Blank systems are one-shots of 1 s with 1 s particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        enum Run { Stopped, Playing, Paused }

        public bool loop;
        public bool playOnAwake = true;
        public float duration = 1f;
        public float startLifetime = 1f;

        [System.NonSerialized] Run m_Run;
        [System.NonSerialized] float m_Clock;           // playback seconds since Play
        [System.NonSerialized] float m_AliveUntil = -1f; // playback second the last particle dies
        [System.NonSerialized] float m_Stamp;
        float m_PlaybackSpeed = 1f;

        // Moves the playback clock on by the game time since the last look.
        void CatchUp()
        {
            float now = Time.time, dt = Mathf.Max(0f, now - m_Stamp);
            m_Stamp = now;
            if (m_Run == Run.Paused || dt <= 0f) return;
            if (m_Run == Run.Stopped && m_Clock >= m_AliveUntil) return;
            m_Clock += dt * m_PlaybackSpeed;
            if (m_Run == Run.Playing && !loop && m_Clock >= m_AliveUntil) m_Run = Run.Stopped;
        }

        public float playbackSpeed
        {
            get { return m_PlaybackSpeed; }
            set { CatchUp(); m_PlaybackSpeed = value; }
        }

        public float time
        {
            get
            {
                CatchUp();
                if (duration <= 0f) return 0f;
                return loop ? m_Clock % duration : Mathf.Min(m_Clock, duration);
            }
            set { CatchUp(); m_Clock = Mathf.Max(0f, value); }
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren)) ps.PlayOwn();
        }

        void PlayOwn()
        {
            CatchUp();
            if (m_Run == Run.Paused) { m_Run = Run.Playing; return; }
            if (m_Run == Run.Playing) return;
            m_Run = Run.Playing;
            m_Clock = 0f;
            m_AliveUntil = loop ? float.PositiveInfinity : duration + startLifetime;
        }

        // Emission ends; particles already out live on for their lifetime.
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                ps.CatchUp();
                if (ps.m_Run == Run.Stopped) continue;
                ps.m_AliveUntil = Mathf.Min(ps.m_AliveUntil, ps.m_Clock + ps.startLifetime);
                ps.m_Run = Run.Stopped;
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                ps.CatchUp();
                if (ps.m_Run != Run.Stopped || ps.m_Clock < ps.m_AliveUntil) return true;
            }
            return false;
        }

        void Awake()
        {
            m_Stamp = Time.time;
            if (playOnAwake) PlayOwn();
        }

        // Unity replays a play-on-awake system each time its object becomes active.
        void OnEnable() { if (playOnAwake) PlayOwn(); }

        void OnDisable()
        {
            CatchUp();
            m_Run = Run.Stopped;
            m_AliveUntil = m_Clock;
        }
    }
}
