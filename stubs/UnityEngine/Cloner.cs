// Part of the UnityEngine stand-in: Instantiate's copy, as the engine's serializer makes it (new components,
// serialized fields copied, references into the clone pointed at the clones; Awake at once on active clones).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject;
            if (original is Component c) source = c.gameObject;

            GameObject root = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent == null || worldPositionStays)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            if (!root.isAsset && root.activeInHierarchy)
            {
                foreach (Transform each in new List<Transform>(t.SelfAndDescendants()))
                {
                    if (!each.gameObject.activeInHierarchy) continue;
                    foreach (Component comp in each.gameObject.components.ToArray()) EngineLoop.Awaken(comp);
                }
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.SetActiveSilently(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component clone = c is Transform && !(c is RectTransform) ? copy.transform : copy.AttachComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)clone).SetEnabledSilently(b.enabled);
                map[c] = clone;
            }
            Transform from = source.transform, to = copy.transform;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            if (from is RectTransform rect)
            {
                ((RectTransform)to).sizeDelta = rect.sizeDelta;
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = to;
                to.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)) continue;
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly && !engineType) continue;
                    if (!engineType && !IsSerialized(f)) continue;
                    object value = f.GetValue(from);
                    if (!engineType && !IsSerializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(value, f.FieldType, map, engineType, 0));
                }
            }
        }

        /// <summary>A new component's empty [Serializable] class fields get an instance, as the serializer gives them.</summary>
        internal static void FillSerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly || !IsSerialized(f) || f.GetValue(c) != null) continue;
                    Type type = f.FieldType;
                    if (type.IsClass && !type.IsArray && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && IsSerializable(type))
                    {
                        f.SetValue(c, CopyValue(null, type, null, false, 0));
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            // Arrays of arrays and lists of lists pass this check, so they are copied here, while
            // Unity's serializer skips such nested collections.
            if (type.IsArray) return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            if (type.Assembly == engine && type.IsValueType) return true;
            // Fields whose type is a generic [Serializable] class are rejected and left as the
            // constructor made them, unlike Unity, whose serializer keeps closed generic
            // serializable types.
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType;
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map, bool engineType, int depth)
        {
            if (value == null)
            {
                // The engine's serializer never leaves a serializable class field empty.
                if (!engineType && depth < 7 && type.IsClass && !type.IsArray && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
                    && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    return CopyValue(Activator.CreateInstance(type, true), type, map, engineType, depth);
                }
                return null;
            }
            if (value is Object obj)
            {
                object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type actual = value.GetType();
            if (actual.IsPrimitive || actual.IsEnum || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(actual.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), actual.GetElementType(), map, engineType, depth + 1), i);
                return copy;
            }
            if (value is IList list && actual.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(actual);
                Type element = actual.GetGenericArguments()[0];
                foreach (object item in list) copy.Add(CopyValue(item, element, map, engineType, depth + 1));
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(actual);
                foreach (DictionaryEntry e in dictionary) copy[e.Key] = e.Value;
                return copy;
            }
            if (actual.IsValueType && actual.Assembly == engine) return value;
            if (!actual.IsDefined(typeof(SerializableAttribute), false) && !(engineType && actual.Assembly == engine)) return value;
            object result = actual.IsValueType ? value : Activator.CreateInstance(actual, true);
            foreach (FieldInfo f in actual.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral || f.IsInitOnly && !engineType || !engineType && !IsSerialized(f)) continue;
                f.SetValue(result, CopyValue(f.GetValue(value), f.FieldType, map, engineType, depth + 1));
            }
            return result;
        }
    }
}
