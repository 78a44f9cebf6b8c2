// Stand-in for the Standard Assets' CrossPlatformInputManager: the on-screen joystick's axes,
// which the host sets. Written from the game scripts' calls; not the asset's code.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
