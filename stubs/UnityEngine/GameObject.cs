// Stand-in for UnityEngine.GameObject: a named holder of components in a transform hierarchy. An asset
// (a prefab) lies outside the scene: not found, awoken or updated; Instantiate clones it into the scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool keepOnLoad;
        internal string sceneName;
        bool active = true;
        bool asset;

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            asset = isAsset;
            sceneName = SceneManager.GetActiveScene().name;
            transformComponent = new Transform();
            transformComponent.attachedTo = this;
            components.Add(transformComponent);
            if (!asset) EngineLoop.Register(this);
        }

        /// <summary>Stand-in extra for hosts: makes a prefab, an object outside the scene.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true);
        }

        public bool isAsset
        {
            get { return asset; }
            internal set
            {
                if (asset == value) return;
                asset = value;
                if (asset) EngineLoop.Unregister(this);
                else EngineLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public Scene scene
        {
            get { return new Scene { name = sceneName }; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!active) return false;
                Transform parent = transformComponent.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (asset || wasActive == activeInHierarchy) return;
            foreach (Transform t in transformComponent.SelfAndDescendants())
            {
                if (!t.gameObject.activeSelf) continue;
                if (value) EngineLoop.Activated(t.gameObject);
                else EngineLoop.Deactivated(t.gameObject);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type);
            if (!asset && activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        /// <summary>Adds a component without awaking it; honours RequireComponent; a RectTransform replaces the Transform.</summary>
        internal Component AttachComponent(Type type)
        {
            if (type == typeof(Transform)) return transformComponent;
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.attachedTo = this;
            Cloner.FillSerializedDefaults(c);
            if (c is RectTransform rect)
            {
                if (transformComponent is RectTransform existing) return existing;
                rect.TakeOver(transformComponent);
                components[components.IndexOf(transformComponent)] = rect;
                transformComponent = rect;
                return rect;
            }
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (Transform t in transformComponent.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                found.AddRange(t.gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) received |= EngineLoop.SendMessageTo(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Unity treats a name that holds '/' as a path down the hierarchy. Here the whole string
        /// is matched against each object's own name, so "Parent/Child" finds only an object
        /// literally named that.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.activeInHierarchy && go.name == name) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Unity throws a UnityException when the tag is not in its tag list. Here any string is
        /// accepted, and an unknown tag gives an empty array, so FindGameObjectWithTag returns null
        /// for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.activeInHierarchy && go.tag == tag) found.Add(go);
            }
            return found.ToArray();
        }
    }
}
