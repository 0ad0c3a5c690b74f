// Stand-in for UnityEngine's Animator: parameters are kept, no clips play; a trigger stays set until
// ResetTrigger. The host sets the current state's tag and sends the animation events itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>Stand-in: the tag of the state the host says the animator is in.</summary>
        public string currentStateTag = "";

        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        /// <summary>Stand-in: whether the trigger is set, for hosts.</summary>
        public bool IsTriggerSet(string name)
        {
            return triggers.Contains(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentStateTag);
        }
    }
}
