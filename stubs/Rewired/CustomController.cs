// Stand-in for Rewired's CustomController, fed by the game's code (touch controls, tests): each element's
// value stays until set again; the buttons held in the previous frame are kept too.
using System.Collections.Generic;

namespace Rewired
{
    public class CustomController
    {
        readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        readonly HashSet<string> held = new HashSet<string>();
        readonly HashSet<string> heldBefore = new HashSet<string>();

        public void SetAxisValue(string name, float value)
        {
            axes[name] = value;
        }

        public void SetButtonValue(string name, bool value)
        {
            if (value) held.Add(name);
            else held.Remove(name);
        }

        internal float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        internal bool GetButton(string name, bool previousFrame = false)
        {
            return (previousFrame ? heldBefore : held).Contains(name);
        }

        internal void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }
    }
}
