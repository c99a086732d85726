// Stand-in for the Unity engine (UnityEngine): how Instantiate copies a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every instance field of every component is copied; references to objects inside the copied
    /// hierarchy (also inside Lists and arrays, which are copied) point at the copy's own objects.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
                throw new ArgumentException("Instantiate: cannot copy " + original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root = CopyTree(sourceRoot, null, map, sources);
            foreach (Component source in sources)
                CopyFields(source, (Component)map[source], map);

            root.objectName = sourceRoot.objectName + "(Clone)";
            root.transform.localPositionValue = sourceRoot.transform.position;
            root.transform.localRotationValue = sourceRoot.transform.rotation;
            if (sourceRoot.assetRoot)
                root.activeFlag = true;
            EngineHost.RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.objectName);
            copy.activeFlag = source.activeFlag;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPositionValue = source.transform.localPositionValue;
            copy.transform.localRotationValue = source.transform.localRotationValue;
            copy.transform.localScaleValue = source.transform.localScaleValue;
            if ((object)parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AddInternal(added);
                map[c] = added;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map, sources);
            return copy;
        }

        /// <summary>Copies the fields a script declares and inherits, but not the engine's own bookkeeping.</summary>
        static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                    continue;
                // Private fields without SerializeField are copied too; Unity's Instantiate copies
                // only serialized fields and leaves the rest of the copy at its field
                // initializers.
                foreach (FieldInfo f in t.GetFields(flags))
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (value is Object obj)
                return map.TryGetValue(obj, out object copy) ? copy : obj;
            Type type = value.GetType();
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    array.SetValue(CopyValue(source.GetValue(i), map), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList list = (IList)Activator.CreateInstance(type, source.Count);
                foreach (object item in source)
                    list.Add(CopyValue(item, map));
                return list;
            }
            // Any other reference, such as an instance of a plain class or a multi-dimensional
            // array, is shared with the original, whereas Unity's Instantiate gives the copy its
            // own instance of a serializable class.
            return value;
        }
    }
}
