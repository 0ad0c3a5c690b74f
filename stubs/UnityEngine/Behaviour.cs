// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject == null || gameObject.isAsset || !gameObject.activeInHierarchy || !EngineLoop.IsAwake(this)) return;
                EngineLoop.SendMessageTo(this, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Unlike the enabled setter, this sends no OnEnable or OnDisable message.
        /// </summary>
        internal void SetEnabledSilently(bool value)
        {
            isEnabled = value;
        }
    }
}
