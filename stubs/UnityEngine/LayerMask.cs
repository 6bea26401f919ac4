// Stand-in for the Unity engine (UnityEngine): the LayerMask struct and the table of layer names.

namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        private static readonly object s_Lock = new object();
        private static readonly string[] s_Names = CreateNames();

        private static string[] CreateNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_Lock)
            {
                for (int i = 0; i < 32; i++) if (s_Names[i] == layerName) return i;
                for (int i = 8; i < 32; i++)
                {
                    if (s_Names[i] == null)
                    {
                        s_Names[i] = layerName;
                        return i;
                    }
                }
                return -1;
            }
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return "";
            lock (s_Lock) { return s_Names[layer] ?? ""; }
        }
    }
}
