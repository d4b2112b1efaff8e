// Part of the Unity stand-in: Instantiate. Deep-clones a GameObject with its children and components, copies the fields that
// Unity serializes (public or [SerializeField], of serializable types; every field of the engine's own components) and
// re-points references to objects inside the clone at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool atPosition, (Vector3 position, Quaternion rotation)? at)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)New(original.GetType());
                CopyFields(original, copy, original.GetType(), map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject clone = CloneObject(source, map, pairs);
            foreach (var p in pairs)
            {
                CopyFields(p.from, p.to, p.from.GetType(), map, 0);
                FillSerialized(p.to);
            }
            clone.name = source.name + "(Clone)";

            Transform t = clone.transform;
            Vector3 position = at?.position ?? source.transform.position;
            Quaternion rotation = at?.rotation ?? source.transform.rotation;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.children.Add(t);
                if (atPosition) { t.position = position; t.rotation = rotation; }
            }
            else
            {
                clone.sceneData = Scenes.active;
                t.localPosition = position;
                t.localRotation = rotation;
                t.localScale = source.transform.lossyScale;
            }
            foreach (var p in pairs) p.to.OnAttached();
            if (!clone.isAsset && clone.activeInHierarchy) Engine.ActivateTree(clone);
            return original is Component ? (Object)map[original] : clone;
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(true);
            go.name = source.name;
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActiveRaw(source.activeSelf);
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component copy = (Component)New(c.GetType());
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            Engine.Register(go);
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObject(child.gameObject, map, pairs);
                childCopy.transform.m_Parent = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        // As Unity's serializer leaves them: serialized strings, arrays, lists and plain serializable objects are never null.
        internal static void FillSerialized(object target, int depth = 0)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(target) != null) continue;
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serializable(f.FieldType)) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && depth < 10)
                    {
                        object value = New(ft);
                        FillSerialized(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engineType && ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, depth));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // The element check recurses, so jagged arrays and lists of arrays or lists pass as
            // serializable here, though Unity's serializer skips nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly && t.IsValueType;
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
            }
            Type t = value.GetType();
            if (t.IsValueType) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(Copy(item, map, depth));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && depth < 10 && !typeof(Delegate).IsAssignableFrom(t))
            {
                object copy = New(t);
                CopyFields(value, copy, t, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
