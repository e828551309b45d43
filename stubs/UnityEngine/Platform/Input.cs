// Stand-in for Unity's UnityEngine.Input (own code, not the engine's): no device here, so no mouse
// button is held.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> _held = new HashSet<int>();

        public static bool GetMouseButton(int button) { return _held.Contains(button); }
    }
}
