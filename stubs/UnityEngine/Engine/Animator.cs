// Stand-in for Unity's Mecanim animator and animation assets (own code, not the engine's). A
// controller asset is data in Resources/ (`<path>.controller.json`): its states in order, each with
// the parameter values that play it (none: the default state) and its clip (length, loop, curves
// that write float parameters over normalized time, events that call a method of the object).
// Each frame, once the current clip has ended (a looping one at any time), the animator goes to the
// first state whose values hold; entering a state consumes the triggers it names. No blending, one
// layer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool isLooping;
        // Float parameters the clip writes (by name), and its events (normalized time, method).
        internal Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
        internal List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
    }

    // A state of a controller: the parameter values that play it and the name of its clip.
    internal class AnimatorState
    {
        public string name;
        public Dictionary<string, bool> when = new Dictionary<string, bool>();
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] m_Clips = new AnimationClip[0];
        List<AnimatorState> m_States = new List<AnimatorState>();

        // The states in order (an override keeps its base's).
        internal virtual List<AnimatorState> States() { return m_States; }

        // A controller asset: {"states": [{"name", "when": {"Param": true}, "length", "loop",
        // "curves": {"Param": [[time, value], ...]}, "events": {"Method": time}}]}, times normalized.
        internal static RuntimeAnimatorController Read(JObject d)
        {
            var c = new RuntimeAnimatorController();
            var clips = new List<AnimationClip>();
            foreach (JObject st in d["states"])
            {
                var state = new AnimatorState { name = (string)st["name"] };
                foreach (var p in (JObject)st["when"] ?? new JObject()) state.when[p.Key] = (bool)p.Value;
                var clip = new AnimationClip { name = state.name, length = (float?)st["length"] ?? 1f, isLooping = (bool?)st["loop"] ?? false };
                foreach (var p in (JObject)st["curves"] ?? new JObject())
                    clip.curves[p.Key] = new AnimationCurve(p.Value.Select(k => new Keyframe((float)k[0], (float)k[1])).ToArray());
                foreach (var p in (JObject)st["events"] ?? new JObject())
                    clip.events.Add(new KeyValuePair<float, string>((float)p.Value, p.Key));
                c.m_States.Add(state);
                clips.Add(clip);
            }
            c.m_Clips = clips.ToArray();
            return c;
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

        internal override List<string> SlotNames()
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.SlotNames() : new List<string>();
        }

        internal override List<AnimatorState> States()
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.States() : new List<AnimatorState>();
        }

        internal override AnimationClip FindClip(string slot) { return this[slot]; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Full, m_Short;

        public int fullPathHash { get { return m_Full; } }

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
        public AnimationClip clip { get { return m_Clip; } }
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
            public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
            public readonly HashSet<int> triggers = new HashSet<int>();
            public readonly Dictionary<int, State> layers = new Dictionary<int, State>();
        }

        sealed class State
        {
            public string name = "";
            public int full, shortHash;
            public float time;
            public bool fresh;
            public AnimationClip clip;
            public AnimatorState data;
        }

        [NonSerialized] Runtime m_Runtime;
        float m_Speed = 1f;
        [SerializeField] RuntimeAnimatorController m_Controller;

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
            set { m_Speed = value; }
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

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { R.bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return R.bools.TryGetValue(id, out v) && v; }

        // A trigger stays set until a state that names it is entered.
        public void SetTrigger(int id) { SetBool(id, true); R.triggers.Add(id); }

        // Enters the state (by short name or "Base Layer." path) at once, from normalized time 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string shortName = stateName != null && stateName.StartsWith(BaseLayer) ? stateName.Substring(BaseLayer.Length) : stateName ?? "";
            State s = Layer(layer < 0 ? 0 : layer);
            s.name = shortName;
            s.shortHash = StringToHash(shortName);
            s.full = StringToHash(BaseLayer + shortName);
            s.clip = null;
            s.data = m_Controller != null ? m_Controller.States().Find(st => st.name == shortName) : null;
            s.fresh = true;
            s.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Length(s);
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

        bool Holds(AnimatorState st)
        {
            foreach (var p in st.when)
                if (GetBool(p.Key) != p.Value) return false;
            return true;
        }

        // Unity starts an animator afresh (its default state) each time it is enabled.
        void OnEnable() { R.layers.Clear(); }

        // The frame's step: a state whose clip has ended (or loops) gives way to the first state whose
        // values hold; then its time runs, its curves write their parameters (0 where the clip has
        // no curve for a parameter another clip writes) and the events it passes are sent.
        void Update()
        {
            State s = Layer(0);
            List<AnimatorState> states = m_Controller != null ? m_Controller.States() : null;
            if (states == null || states.Count == 0)
            {
                s.time += Time.deltaTime * m_Speed;
                return;
            }
            if (s.data == null && s.name == "" || s.data != null && (Clip(s).isLooping || s.time >= Length(s)))
            {
                AnimatorState next = states.Find(Holds);
                if (next != null && next != s.data)
                {
                    Play(next.name, 0);
                    foreach (string p in next.when.Keys)
                        if (R.triggers.Remove(StringToHash(p))) SetBool(p, false);
                }
            }
            float len = Length(s), from = s.fresh ? -1e-4f : s.time / len;
            s.fresh = false;
            s.time += Time.deltaTime * m_Speed;
            if (s.data == null) return;
            AnimationClip clip = Clip(s);
            float to = s.time / len, at = clip.isLooping ? to - Mathf.Floor(to) : Mathf.Min(to, 1f);
            foreach (AnimatorState st in states)
            {
                AnimationClip c = m_Controller.FindClip(st.name);
                if (c == null) continue;
                foreach (string p in c.curves.Keys) SetFloat(p, clip.curves.ContainsKey(p) ? clip.curves[p].Evaluate(at) : 0f);
            }
            foreach (var e in clip.events)
                for (float k = Mathf.Max(0f, Mathf.Floor(from)); k <= to && (k == 0f || clip.isLooping); k++)
                    if (k + e.Key > from && k + e.Key <= to) gameObject.SendMessage(e.Value);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Layer(layerIndex);
            return new AnimatorStateInfo
            {
                m_Full = s.full, m_Short = s.shortHash
            };
        }

        // The current state's clip: the controller's clip named after the state, else a nominal 1 s one.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { m_Clip = Clip(Layer(layerIndex)) } };
        }
    }
}
