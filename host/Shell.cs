// The host's commands over the stand-in engine: boot, frames, wait, tap, load, tree, quit.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public class Shell
    {
        readonly TextWriter _out;

        public Shell(TextWriter output)
        {
            _out = output;
            GameServerStub.Start();
            SceneTable.Register();
        }

        /// <summary>Starts at scene 0 and runs frames until the "UI" scene is loaded and has run a frame.</summary>
        public bool Boot(int maxFrames = 3000)
        {
            Engine.LoadNow(Engine.BuildScenes[0], false);
            bool up = Engine.Until(() => Application.loadedLevelName == "UI", maxFrames);
            Engine.Seconds(1f);
            return up;
        }

        public void Quit()
        {
            Engine.SendToAll("OnApplicationPause", true);
            Application.Quit();
        }

        /// <summary>Runs one command line; false on quit.</summary>
        public bool Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
            try
            {
                switch (parts[0])
                {
                    case "frames": Engine.Frames(int.Parse(parts[1])); break;
                    case "wait":
                        // Real time, as a player waits: it passes while the game is paused or slowed too.
                        float end = Time.realtimeSinceStartup + float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                        Engine.Until(() => Time.realtimeSinceStartup >= end - 1e-4f, int.MaxValue);
                        break;
                    case "until":
                        // As a player watches the screen: real time, at most SECONDS, until the object at PATH shows.
                        float limit = Time.realtimeSinceStartup + float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                        Engine.Until(() => Find(parts[2]) != null || Time.realtimeSinceStartup >= limit - 1e-4f, int.MaxValue);
                        if (Find(parts[2]) == null) _out.WriteLine("not shown: " + parts[2]);
                        break;
                    case "load": Engine.LoadNow(parts[1], false); Engine.Frames(1); break;
                    case "tree": Tree(); break;
                    case "tap": Tap(parts[1], parts[2], parts.Skip(3).ToArray()); break;
                    case "quit": return false;
                    default: _out.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e)
            {
                _out.WriteLine("error: " + e.Message);
            }
            return !Application.quitRequested;
        }

        /// <summary>Calls the handler a wired button would call: Script.Method on the object at path.</summary>
        public object Tap(string path, string handler, params string[] args)
        {
            var go = Find(path);
            if (go == null) throw new ArgumentException("no active object at " + path);
            var dot = handler.LastIndexOf('.');
            var script = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == handler.Substring(0, dot));
            if (script == null) throw new ArgumentException(path + " has no " + handler.Substring(0, dot));
            var name = handler.Substring(dot + 1);
            var method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null) throw new ArgumentException(handler + " with " + args.Length + " arguments not found");
            var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            var result = method.Invoke(script, values);
            var routine = result as System.Collections.IEnumerator;
            if (routine != null && script is MonoBehaviour) ((MonoBehaviour)script).StartCoroutine(routine);
            Engine.Frames(1);
            return result;
        }

        static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(string)) return s;
            if (t == typeof(GameObject)) return Find(s);
            // An object argument of a wired button (NGUI's event parameters): the script at that path, shown or hidden.
            if (typeof(Component).IsAssignableFrom(t)) return Find(s, true).GetComponent(t);
            // A touch: "dx,dy", the finger's move since the last frame; for a press handler (NGUI's OnPress),
            // the move since the press, set as NGUI's current touch, and the release (false).
            if (t == typeof(UnityEngine.EventSystems.PointerEventData) || (t == typeof(bool) && s.Contains(",")))
            {
                var d = s.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                if (t == typeof(bool)) { UICamera.currentTouch = new UICamera.MouseOrTouch { totalDelta = new Vector2(d[0], d[1]) }; return false; }
                return new UnityEngine.EventSystems.PointerEventData { pointerId = 1, delta = new Vector2(d[0], d[1]) };
            }
            return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>An active object by root name or by path "Root/Child/..." (with hidden: a hidden child too).</summary>
        public static GameObject Find(string path, bool hidden = false)
        {
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var root in Engine.Roots.Where(g => g.name == parts[0] && g.activeInHierarchy))
            {
                if (parts.Length == 1) return root;
                var t = root.transform.Find(parts[1]);
                if (t != null && (hidden || t.gameObject.activeInHierarchy)) return t.gameObject;
            }
            return null;
        }

        /// <summary>Prints the active objects, their scripts, the texts of their labels and what the screen shows of them.</summary>
        public void Tree()
        {
            _out.WriteLine("scene " + Application.loadedLevelName + ", frame " + Time.frameCount);
            foreach (var root in Engine.Roots.Where(g => g.activeInHierarchy)) Print(root.transform, 0);
        }

        void Print(Transform t, int depth)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            var scripts = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            var line = new string(' ', depth * 2) + go.name;
            if (scripts.Any()) line += " [" + string.Join(", ", scripts) + "]";
            foreach (var c in go.GetComponents<Component>())
            {
                var p = c.GetType().GetProperty("text", typeof(string));
                if (p == null) continue;
                var text = p.GetValue(c) as string;
                if (!string.IsNullOrEmpty(text)) line += " \"" + text + "\"";
            }
            foreach (var c in go.GetComponents<Component>()) line += Shows(c);
            _out.WriteLine(line);
            foreach (Transform child in t) Print(child, depth + 1);
        }

        /// <summary>What the screen would show of a component: a camera's rotation and field of view, a graphic's
        /// colour where not white, a slider's or progress bar's value, "off" for a disabled widget or renderer.</summary>
        static string Shows(Component c)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            var cam = c as Camera;
            if (cam != null) return " rot=" + cam.transform.eulerAngles.ToString("F0") + " fov=" + cam.fieldOfView.ToString("0.#", inv);
            var slider = c as UnityEngine.UI.Slider;
            if (slider != null) return " value=" + slider.value.ToString("0.##", inv);
            var bar = c as UIProgressBar;
            if (bar != null) return " value=" + bar.value.ToString("0.##", inv);
            var renderer = c as Renderer;
            if (renderer != null) return renderer.enabled ? "" : " off";
            var graphic = c as UnityEngine.UI.Graphic;
            var widget = c as UIWidget;
            if (graphic == null && widget == null) return "";
            var color = graphic != null ? graphic.color : widget.color;
            return (color != Color.white ? " color=" + color : "") + (((Behaviour)c).enabled ? "" : " off");
        }
    }
}
