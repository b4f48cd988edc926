// Stand-in for UnityEngine.GameObject: a named scene object with an active state, a transform and components.
// The app's scenes and prefabs are not written, so Find makes an object that isn't there and GetComponent<T>
// adds a T where none is (T a concrete component class; an interface gives an implementing component or null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static int lastId;
        internal readonly int id = ++lastId;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            // A new object gets a RectTransform, where Unity gives it a plain Transform.
            components.Add(new RectTransform { owner = this });
            EngineLoop.roots.Add(transform);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get { return transform.parent == null ? !asset : transform.parent.gameObject.InScene; }
        }

        /// <summary>
        /// Only the flag changes: no OnEnable, OnDisable or first Awake is sent, as Unity would
        /// send.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// The search takes inactive objects too, which Unity's Find skips.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split(new[] { '/' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (path.Length == 0)
            {
                path = new[] { name };
            }
            Transform found = null;
            foreach (Transform root in EngineLoop.roots)
            {
                found = found ?? (path.Length == 1 ? FindNamed(root, path[0]) : (root.name == path[0] ? root : null));
            }
            if (found == null)
            {
                found = new GameObject(path[0]).transform;
            }
            return (path.Length == 1 ? found : found.Find(path[1])).gameObject;
        }

        private static Transform FindNamed(Transform t, string name)
        {
            if (t.name == name)
            {
                return t;
            }
            foreach (Transform child in t.children)
            {
                Transform found = FindNamed(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return AddMissing<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : AddMissing<T>();
        }

        /// <summary>
        /// As with GetComponent, a miss adds a component to this object, whereas Unity returns
        /// null.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return AddMissing<T>();
        }

        /// <summary>
        /// Inactive children are included, whereas Unity's form without arguments leaves them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is T item)
                {
                    found.Add(item);
                }
            }
            foreach (Transform child in t.children)
            {
                Collect(child, found);
            }
        }

        private T AddMissing<T>()
        {
            Type type = typeof(T);
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                return default(T);
            }
            return (T)(object)AddComponent(type);
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            ComponentCopier.SetSerializedDefaults(c);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour behaviour && InScene)
            {
                EngineLoop.Awake(behaviour);
            }
            return c;
        }

        internal override Object Copy()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(this, null, map);
            copy.name = name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    ComponentCopier.CopyFields((Component)pair.Key, c, map);
                }
            }
            // Every copied script gets Awake, even on inactive objects. Of each transform, only
            // localPosition and the active flag were copied, not rotation or scale as Unity copies
            // them.
            foreach (MonoBehaviour behaviour in copy.GetComponentsInChildren<MonoBehaviour>())
            {
                EngineLoop.Awake(behaviour);
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.owner = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }
}
