// Stand-in for UnityEngine's LayerMask: layer names. The built-in ones have their engine numbers; any
// other name gets the next free layer from 8 on first use.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static readonly Dictionary<string, int> assigned = new Dictionary<string, int>();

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

        internal static void ResetState() => assigned.Clear();
    }
}
