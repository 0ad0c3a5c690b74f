// Stand-in for UnityEngine's LayerMask: a bit mask of layers, and layer names. The built-in names have
// their engine numbers; any other name gets the next free layer from 8 on first use.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static readonly Dictionary<string, int> assigned = new Dictionary<string, int>();

        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };

        public static int NameToLayer(string layerName)
        {
            int index = System.Array.IndexOf(builtIn, layerName);
            if (index >= 0)
                return index;
            if (!assigned.TryGetValue(layerName, out int layer))
            {
                layer = 8 + assigned.Count;
                assigned[layerName] = layer;
            }
            return layer;
        }

        public static string LayerToName(int layer)
        {
            if (layer >= 0 && layer < builtIn.Length)
                return builtIn[layer] ?? "";
            foreach (KeyValuePair<string, int> pair in assigned)
                if (pair.Value == layer)
                    return pair.Key;
            return "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string name in layerNames)
                result |= 1 << NameToLayer(name);
            return result;
        }

        internal static void ResetState() => assigned.Clear();
    }
}
