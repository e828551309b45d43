// Stand-in for Unity's Mecanim animator and animation assets (own code, not the engine's): no state
// graph; the animator keeps its parameters and one current state per layer whose normalized time
// advances with game time * speed while enabled, over the state's clip length (a nominal 1 second).
// Time is caught up whenever it is read, so the animator needs no Update call.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool isLooping;
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] m_Clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips
        {
            get { return m_Clips; }
            set { m_Clips = value ?? new AnimationClip[0]; }
        }

        // The names of the clips the controller's states play (an override keeps its base's names).
        internal virtual List<string> SlotNames()
        {
            var names = new List<string>();
            foreach (AnimationClip c in m_Clips) if (c != null) names.Add(c.name);
            return names;
        }

        // The clip played for that slot name, or null when there is no such slot.
        internal virtual AnimationClip FindClip(string slot)
        {
            foreach (AnimationClip c in m_Clips)
                if (c != null && c.name == slot) return c;
            return null;
        }
    }

    // Replaces clips of a base controller by the name of the clip they stand for.
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        [NonSerialized] Dictionary<string, AnimationClip> m_Overrides;
        public RuntimeAnimatorController runtimeAnimatorController;

        Dictionary<string, AnimationClip> Overrides
        {
            get { return m_Overrides ?? (m_Overrides = new Dictionary<string, AnimationClip>()); }
        }

        // The replacement for the base clip of that name, else the base clip; null when the base
        // controller has no such clip.
        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip original = runtimeAnimatorController != null ? runtimeAnimatorController.FindClip(name) : null;
                AnimationClip repl;
                if (original != null && Overrides.TryGetValue(name, out repl) && repl != null) return repl;
                return original;
            }
            set { Overrides[name] = value; }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return clip == null ? null : this[clip.name]; }
            set { if (clip != null) this[clip.name] = value; }
        }

        internal override List<string> SlotNames()
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.SlotNames() : new List<string>();
        }

        internal override AnimationClip FindClip(string slot) { return this[slot]; }

        public override AnimationClip[] animationClips
        {
            get { return SlotNames().ConvertAll(n => this[n]).ToArray(); }
            set { }
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Full, m_Short;
        internal float m_Time, m_Length, m_Speed;
        internal bool m_Loop;

        public int fullPathHash { get { return m_Full; } }
        public int shortNameHash { get { return m_Short; } }
        public int nameHash { get { return m_Full; } }
        public float normalizedTime { get { return m_Time; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public bool loop { get { return m_Loop; } }

        // True for the state's short name or its "Base Layer." path.
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_Full || h == m_Short;
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;
        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Weight; } }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        const string BaseLayer = "Base Layer.";

        // Runtime state (not serialized, so a clone made by Instantiate starts afresh).
        sealed class Runtime
        {
            public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
            public readonly Dictionary<int, int> ints = new Dictionary<int, int>();
            public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
            public readonly Dictionary<int, State> layers = new Dictionary<int, State>();
        }

        sealed class State
        {
            public string name = "";
            public int full, shortHash;
            public float time;
            public AnimationClip clip;
        }

        [NonSerialized] Runtime m_Runtime;
        [NonSerialized] float m_Stamp = Time.time;
        float m_Speed = 1f;
        public bool applyRootMotion;
        RuntimeAnimatorController m_Controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                foreach (State s in R.layers.Values) s.clip = null;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { CatchUp(); m_Speed = value; }
        }

        // Adds the game time since the last look to every layer's state (nothing while disabled;
        // force counts the time up to a disable that is happening now).
        void CatchUp(bool force = false)
        {
            float now = Time.time, dt = Mathf.Max(0f, now - m_Stamp);
            m_Stamp = now;
            if (dt <= 0f || !(force || isActiveAndEnabled)) return;
            Layer(0);
            foreach (State s in R.layers.Values) s.time += dt * m_Speed;
        }

        Runtime R { get { return m_Runtime ?? (m_Runtime = new Runtime()); } }

        State Layer(int layer)
        {
            State s;
            if (!R.layers.TryGetValue(layer, out s)) R.layers[layer] = s = new State();
            return s;
        }

        // A stable 32-bit FNV-1a hash of the UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                h ^= b;
                h *= 16777619;
            }
            return unchecked((int)h);
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { R.floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return R.floats.TryGetValue(id, out v) ? v : 0f; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { R.ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return R.ints.TryGetValue(id, out v) ? v : 0; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { R.bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return R.bools.TryGetValue(id, out v) && v; }

        // No transitions consume a trigger here: it stays set until ResetTrigger.
        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetTrigger(int id) { SetBool(id, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void ResetTrigger(int id) { SetBool(id, false); }

        // Enters the state (by short name or "Base Layer." path) at once, from normalized time 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string shortName = stateName != null && stateName.StartsWith(BaseLayer) ? stateName.Substring(BaseLayer.Length) : stateName ?? "";
            CatchUp();
            State s = Layer(layer < 0 ? 0 : layer);
            s.name = shortName;
            s.shortHash = StringToHash(shortName);
            s.full = StringToHash(BaseLayer + shortName);
            s.clip = null;
            s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Length(s);
        }

        // A state known only by hash: both hashes take that value.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            CatchUp();
            State s = Layer(layer < 0 ? 0 : layer);
            s.name = null;
            s.full = s.shortHash = stateNameHash;
            s.clip = null;
            s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Length(s);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTime);
        }

        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateNameHash, layer, normalizedTime);
        }

        // A state exists when it is the current one or the controller has a clip of that name.
        public bool HasState(int layerIndex, int stateID)
        {
            State s = Layer(layerIndex);
            if (stateID != 0 && (stateID == s.full || stateID == s.shortHash)) return true;
            if (m_Controller == null) return false;
            foreach (string n in m_Controller.SlotNames())
                if (StringToHash(n) == stateID || StringToHash(BaseLayer + n) == stateID) return true;
            return false;
        }

        public bool IsInTransition(int layerIndex) { return false; }

        AnimationClip Clip(State s)
        {
            if (s.clip != null) return s.clip;
            AnimationClip found = m_Controller != null && s.name != null ? m_Controller.FindClip(s.name) : null;
            return s.clip = found ?? new AnimationClip { name = s.name ?? "", length = 1f };
        }

        float Length(State s)
        {
            float l = Clip(s).length;
            return l > 0f ? l : 1f;
        }

        void OnEnable() { m_Stamp = Time.time; }
        void OnDisable() { CatchUp(true); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            CatchUp();
            State s = Layer(layerIndex);
            float len = Length(s);
            return new AnimatorStateInfo
            {
                m_Full = s.full, m_Short = s.shortHash, m_Time = s.time / len,
                m_Length = len, m_Speed = speed, m_Loop = Clip(s).isLooping
            };
        }

        // The current state's clip: the controller's clip named after the state, else a nominal 1 s one.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { m_Clip = Clip(Layer(layerIndex)), m_Weight = 1f } };
        }
    }
}
