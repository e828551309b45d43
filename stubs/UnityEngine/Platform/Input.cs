// Stand-in for Unity's UnityEngine.Input (own code, not the engine's): no device here; the host or a
// test holds mouse buttons down with Input.SetMouseButton.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> _held = new HashSet<int>();

        public static bool GetMouseButton(int button) { return _held.Contains(button); }

        // Host and test API: holds (true) or releases (false) a mouse button (0 left, 1 right, 2 middle).
        public static void SetMouseButton(int button, bool held)
        {
            if (held) _held.Add(button); else _held.Remove(button);
        }
    }
}
