// Stand-in for UnityEngine.LayerMask: a 32-bit mask of layers, with the layer names of the project settings.
// Unity's built-in layers are named as in a new project; a name the game asks for that no layer has yet is given
// the next free user layer (8..31) and keeps it for the run, so the game and the host's scene builders agree.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        [SerializeField] int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (names)
            {
                var i = Array.IndexOf(names, layerName);
                if (i >= 0) return i;
                for (var l = 8; l < 32; l++)
                    if (names[l] == null) { names[l] = layerName; return l; }
                return -1;
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var n in layerNames) { var l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
