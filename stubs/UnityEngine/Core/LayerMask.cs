// Stand-in for Unity's UnityEngine.LayerMask (engine stand-in, see README): Unity's builtin layers plus the project's.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Builtin layers 0-5 as Unity has them; 8 and up: the layer names the project's scripts ask for.
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "World", "DesignColliders", "BarrelDistortionCalibration", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
        };

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(s_Names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            // A null layerNames array fails here with a NullReferenceException from the foreach,
            // whereas Unity's GetMask checks for null first and throws ArgumentNullException.
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
