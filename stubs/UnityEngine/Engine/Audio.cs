// Stand-in for Unity's audio (own code, not the engine's): no sound is made; an AudioSource records
// its play state and a playback clock from unscaled time * pitch, and a clip that does not loop
// ends after its length (a clip of length 0 plays until stopped).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        float m_Pitch = 1f;

        [System.NonSerialized] bool m_Playing, m_Paused;
        [System.NonSerialized] float m_Time, m_Delay, m_Stamp;

        void CatchUp()
        {
            float now = Time.unscaledTime, dt = Mathf.Max(0f, now - m_Stamp);
            m_Stamp = now;
            if (!m_Playing || m_Paused || dt <= 0f || AudioListener.pause) return;
            if (m_Delay > 0f)
            {
                float used = Mathf.Min(m_Delay, dt);
                m_Delay -= used;
                dt -= used;
            }
            m_Time += dt * Mathf.Abs(m_Pitch);
            float len = clip != null ? clip.length : 0f;
            if (len > 0f && m_Time >= len)
            {
                if (loop) m_Time %= len;
                else { m_Playing = false; m_Time = 0f; }
            }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { CatchUp(); m_Pitch = value; }
        }

        public bool isPlaying { get { CatchUp(); return m_Playing && !m_Paused; } }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            CatchUp();
            m_Playing = true;
            m_Paused = false;
            m_Time = 0f;
            m_Delay = Mathf.Max(0f, delay);
        }

        public void Stop() { CatchUp(); m_Playing = false; m_Paused = false; m_Time = 0f; }

        void OnEnable()
        {
            m_Stamp = Time.unscaledTime;
            if (playOnAwake && clip != null && !m_Playing) Play();
        }

        void OnDisable() { Stop(); }
    }
}
