// Stand-in for Unity Standard Assets' CrossPlatformInput (UnityStandardAssets.CrossPlatformInput), own code:
// virtual axes and buttons only, which game scripts (touch pads), the host or a test set.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> Axes = new Dictionary<string, VirtualAxis>();
        static readonly Dictionary<string, ButtonState> Buttons = new Dictionary<string, ButtonState>();

        class ButtonState { public bool held; public int downFrame = -5, upFrame = -5; }

        public static void RegisterVirtualAxis(VirtualAxis axis) { Axes[axis.name] = axis; }

        static void UnRegisterVirtualAxis(string name) { Axes.Remove(name); }

        /// <summary>The registered axis' value; 0 for an unknown axis.</summary>
        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return Axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
        }

        public static bool GetButton(string name) { return Button(name).held; }

        /// <summary>True on the frame after SetButtonDown.</summary>
        public static bool GetButtonDown(string name) { return Button(name).downFrame == Time.frameCount - 1; }

        /// <summary>True on the frame after SetButtonUp.</summary>
        public static bool GetButtonUp(string name) { return Button(name).upFrame == Time.frameCount - 1; }

        public static void SetButtonDown(string name)
        {
            var b = Button(name);
            if (b.held) return;
            b.held = true;
            b.downFrame = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
            var b = Button(name);
            if (!b.held) return;
            b.held = false;
            b.upFrame = Time.frameCount;
        }

        static ButtonState Button(string name)
        {
            ButtonState b;
            if (!Buttons.TryGetValue(name, out b)) Buttons[name] = b = new ButtonState();
            return b;
        }

        public class VirtualAxis
        {
            float _value;

            public VirtualAxis(string name) { this.name = name; }

            public string name { get; private set; }
            public float GetValue { get { return _value; } }

            public void Update(float value) { _value = value; }

            /// <summary>Unregisters the axis.</summary>
            public void Remove() { UnRegisterVirtualAxis(name); }
        }
    }
}
