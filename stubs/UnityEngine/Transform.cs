// Stand-in for UnityEngine.Transform and RectTransform: parent, ordered children and position of a GameObject.
// Find takes '/' paths and makes a child that isn't there (the app's scenes and prefabs are not written).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 position
        {
            // World position here just sums local positions up the parents; Unity also applies
            // their rotation and scale.
            get
            {
                Vector3 p = parent == null ? Vector3.zero : parent.position;
                return new Vector3(p.x + local.x, p.y + local.y, p.z + local.z);
            }
            set
            {
                Vector3 p = parent == null ? Vector3.zero : parent.position;
                local = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z);
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new IndexOutOfRangeException("Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>
        /// Unity's Find returns null for a missing name; this stub creates each missing path part
        /// as a child instead.
        /// </summary>
        public Transform Find(string n)
        {
            string[] parts = n.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Transform t = this;
            foreach (string part in parts.Length == 0 ? new[] { n } : parts)
            {
                Transform next = t.children.Find(c => c.name == part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Siblings.Remove(this);
            parentTransform = p;
            Siblings.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        internal List<Transform> Siblings
        {
            get { return parent != null ? parent.children : (gameObject.asset ? new List<Transform>() : EngineLoop.roots); }
        }
    }

    public class RectTransform : Transform
    {
    }
}
