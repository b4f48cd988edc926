// Part of the UnityEngine stand-in: what Instantiate copies from a component. Engine components copy all their
// state, the app's own components their public fields (what the engine saves with a prefab). References into
// the copied tree point at the copies; events start without listeners, lists are copied. A new script's public
// string, array and list fields start empty, not null, as the engine's serializer makes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ComponentCopier
    {
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Component).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if ((engine || f.IsPublic) && !(value is UnityEventBase))
                    {
                        f.SetValue(to, Remap(value, map));
                    }
                }
            }
        }

        internal static void SetSerializedDefaults(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) == null && f.FieldType == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is RectOffset offset)
            {
                return new RectOffset { top = offset.top };
            }
            if (value is IList list && !(value is Array))
            {
                IList newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    newList.Add(Remap(item, map));
                }
                return newList;
            }
            return value;
        }
    }
}
