// Stand-in for the Unity engine (UnityEngine): how script messages are found and called.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A message is a method of that name with no parameter or one, public or private, looked up once
    /// per type.
    /// </summary>
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo Find(Type type, string name)
        {
            if (!cache.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
                cache[type] = byName = new Dictionary<string, MethodInfo>();
            if (byName.TryGetValue(name, out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
            byName[name] = found;
            return found;
        }

        /// <summary>
        /// Calls the message if the script has it; returns whether it had. A script that throws is
        /// logged as an error and the caller goes on, as in Unity.
        /// </summary>
        internal static bool Send(MonoBehaviour target, string name, object argument)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
                return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(WithoutReflectionFrames(e.InnerException.ToString()));
            }
            catch (ArgumentException e)
            {
                Debug.LogError(name + " on " + target + ": " + e.Message);
            }
            return true;
        }

        /// <summary>The exception as Unity logs it: message and the script's own stack.</summary>
        static string WithoutReflectionFrames(string text)
        {
            List<string> lines = new List<string>();
            foreach (string line in text.Split('\n'))
                if (!line.Contains("at System.Reflection."))
                    lines.Add(line.TrimEnd('\r'));
            return string.Join("\n", lines);
        }
    }
}
