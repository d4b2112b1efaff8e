// Part of the Unity stand-in: finds and calls the magic methods (Awake, Update, OnTriggerEnter, SendMessage targets) by name,
// declared at any access level in the script's own classes, as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            cache[(type, name)] = found;
            return found;
        }

        // Calls the method if the script has it; returns what it returned (an IEnumerator for a coroutine Start).
        internal static object Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, b);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, b);
                return null;
            }
        }

        internal static bool Has(MonoBehaviour b, string name) { return Find(b.GetType(), name) != null; }

        // Sends to every script on the GameObject (also disabled ones when includeDisabled, as trigger messages are).
        internal static bool Send(GameObject go, string name, object arg, bool includeDisabled)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed && (includeDisabled || b.enabled) && Has(b, name))
                {
                    received = true;
                    Call(b, name, arg);
                }
            }
            return received;
        }
    }
}
