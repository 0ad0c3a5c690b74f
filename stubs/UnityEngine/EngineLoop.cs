// Stand-in for the engine's player loop, the frame driver the example and tests run. Magic methods are
// found by name through reflection (private and inherited ones too); RunFrame gives the frame's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeatRate;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> pendingUnload;
        static bool inFrame;

        /// <summary>Runs one frame of deltaTime seconds of real time (scaled by Time.timeScale).</summary>
        public static void RunFrame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.unscaledDeltaTime = deltaTime;
                // No cap is applied, so a long frame advances Time.time in full, while Unity
                // limits deltaTime to Time.maximumDeltaTime.
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.unscaledTime += deltaTime;
                Time.time += Time.deltaTime;
                Time.frameCount++;

                List<Component> live = LiveComponents();
                foreach (Component c in live)
                {
                    if (!c.awoken && Alive(c)) Awaken(c);
                }
                foreach (Component c in live)
                {
                    if (c is MonoBehaviour m && !m.started && Alive(m) && m.enabled)
                    {
                        m.started = true;
                        object result = Call(m, "Start", null);
                        if (result is IEnumerator routine) StartCoroutine(m, routine);
                    }
                }
                foreach (Component c in live)
                {
                    if (c is MonoBehaviour m && m.started && Alive(m) && m.enabled) Call(m, "Update", null);
                }
                RunInvokes();
                RunCoroutines();
                foreach (Component c in live)
                {
                    if (c is MonoBehaviour m && m.started && Alive(m) && m.enabled) Call(m, "LateUpdate", null);
                }
                // Physics steps once per frame with the frame's scaled delta, after LateUpdate,
                // and no FixedUpdate message is ever sent; Unity steps physics at a fixed timestep
                // before Update and calls FixedUpdate on each step.
                Physics2D.Simulate(Time.deltaTime);
                Rewired.ReInput.EndFrame();
                RunDestroys();
                if (pendingUnload != null) Unload();
            }
            finally
            {
                inFrame = false;
            }
        }

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) RunFrame(deltaTime);
        }

        /// <summary>Destroys the whole scene at once and resets the stand-ins' static state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray()) DestroyNow(go);
            scene.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            pendingUnload = null;
            Time.ResetState();
            Physics2D.ResetState();
            Rewired.ReInput.ResetState();
            Steamworks.SteamUserStats.ResetState();
            PlayerPrefs.DeleteAll();
            LayerMask.ResetState();
            SceneManager.activeName = "";
        }

        internal static void Register(GameObject go)
        {
            if (!scene.Contains(go)) scene.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            scene.Remove(go);
        }

        internal static GameObject[] SceneObjects()
        {
            return scene.FindAll(go => !go.destroyed).ToArray();
        }

        static List<Component> LiveComponents()
        {
            List<Component> live = new List<Component>();
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy) live.AddRange(go.components);
            }
            return live;
        }

        static bool Alive(Component c)
        {
            return !c.destroyed && c.gameObject != null && !c.gameObject.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy;
        }

        internal static bool IsAwake(Component c)
        {
            return c.awoken;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (!(c is MonoBehaviour)) return;
            Call(c, "Awake", null);
            if (Alive(c) && ((Behaviour)c).enabled) Call(c, "OnEnable", null);
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken) Awaken(c);
                else if (c is MonoBehaviour m && m.enabled) Call(m, "OnEnable", null);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && m.awoken && m.enabled) Call(m, "OnDisable", null);
            }
            coroutines.RemoveAll(r => r.owner.gameObject == go);
        }

        #region Messages
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        static object Call(Object target, string name, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, an exception in a script is logged and the frame goes on.
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + target.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        /// <summary>Calls the named method with the value (or without an argument); false when there is none.</summary>
        internal static bool SendMessageTo(Object target, string name, object value = null)
        {
            if (value != null && FindMethod(target.GetType(), name, 1) != null)
            {
                Call(target, name, new[] { value });
                return true;
            }
            if (FindMethod(target.GetType(), name, 0) != null)
            {
                Call(target, name, null);
                return true;
            }
            return false;
        }
        #endregion

        #region Invoke and coroutines
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (i.time > Time.time) continue;
                if (i.repeatRate < 0f) invokes.Remove(i);
                else i.time += Mathf.Max(i.repeatRate, 0.0001f);
                Call(i.owner, i.method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            // The first part runs at once, up to its first yield.
            Step(c);
            return c;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished || c.owner.destroyed) continue;
                if (c.waitingFor != null && !c.waitingFor.finished) continue;
                if (c.resumeTime > Time.time) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.finished || c.owner.destroyed);
        }

        static void Step(Coroutine c)
        {
            c.waitingFor = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + c.owner.GetType().Name + "\n" + e.StackTrace);
                    c.finished = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds wait) c.resumeTime = Time.time + wait.seconds;
                else if (yielded is Coroutine other) c.waitingFor = other;
                else c.resumeTime = Time.time + 1e-6f;
                return;
            }
            c.finished = true;
        }
        #endregion

        #region Destroy and scene loads
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                foreach (Transform child in new List<Transform>(t.SelfAndDescendants()))
                {
                    foreach (Component c in child.gameObject.components.ToArray()) DestroyComponent(c, child.gameObject.activeInHierarchy && !child.gameObject.isAsset);
                }
                foreach (Transform child in new List<Transform>(t.SelfAndDescendants()))
                {
                    child.gameObject.destroyed = true;
                    scene.Remove(child.gameObject);
                }
                if (t.parent != null) t.parent.children.Remove(t);
                t.parentTransform = null;
                return;
            }
            if (obj is Transform tr)
            {
                DestroyNow(tr.gameObject);
                return;
            }
            if (obj is Component comp)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy && !comp.gameObject.isAsset);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m && c.awoken)
            {
                if (active && m.enabled) Call(m, "OnDisable", null);
                Call(m, "OnDestroy", null);
            }
            invokes.RemoveAll(i => i.owner == (object)c);
            coroutines.RemoveAll(r => r.owner == (object)c);
            c.destroyed = true;
        }

        /// <summary>A scene load: all but the objects kept on load go, at the frame's end (at once outside a frame).</summary>
        internal static void UnloadScene()
        {
            pendingUnload = new List<GameObject>(scene.FindAll(go => !go.transform.root.gameObject.keepOnLoad));
            // Outside a frame the old objects are destroyed before this call returns, while
            // Unity's LoadScene completes only in the next frame.
            if (!inFrame) Unload();
        }

        static void Unload()
        {
            List<GameObject> gone = pendingUnload;
            pendingUnload = null;
            foreach (GameObject go in gone)
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
        }
        #endregion
    }
}
