// Stand-in for Unity Standard Assets' ButtonHandler (UnityStandardAssets.CrossPlatformInput), own code: the
// UI button a scene wires to press and release a virtual button by its name.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour
    {
        public string Name;

        public void SetDownState() { CrossPlatformInputManager.SetButtonDown(Name); }

        public void SetUpState() { CrossPlatformInputManager.SetButtonUp(Name); }
    }
}
