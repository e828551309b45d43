// Stand-in for Unity's UnityEngine.LayerMask (own code, not the engine's): 32-bit layer mask plus a fixed table of layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        // Unity's builtin layers, then the names src asks for by name, from 8 up.
        private static readonly string[] s_Names = BuildNames();
        private static string[] BuildNames()
        {
            string[] n = new string[32];
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            n[8] = "UIModel";
            return n;
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        // -1 for an unknown name.
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }
    }
}
