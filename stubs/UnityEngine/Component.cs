// Stand-in for UnityEngine.Component: a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedTo;
        internal bool awoken, started;

        /// <summary>
        /// A destroyed component still returns its object here and in the members below that go
        /// through it, where Unity throws a MissingReferenceException.
        /// </summary>
        public GameObject gameObject
        {
            get { return attachedTo; }
        }

        public Transform transform
        {
            get { return attachedTo.transform; }
        }

        public override string name
        {
            get { return attachedTo != null ? attachedTo.name : base.name; }
            set { if (attachedTo != null) attachedTo.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return attachedTo.tag; }
            set { attachedTo.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return attachedTo.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return attachedTo.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return attachedTo.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return attachedTo.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return attachedTo.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return attachedTo.GetComponentInParent<T>();
        }
    }
}
