// Stand-in for Unity's UnityEngine.Object: names, Destroy at the end of the frame, Instantiate
// of a whole tree, and a destroyed object that equals null and is false as a bool.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        /// <summary>
        /// Copies the object's whole tree into the scene. Public fields are copied as Unity
        /// serializes them: references into the copied tree point at the copies, other objects
        /// and plain values are shared, anything else starts fresh.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component ? ((Component)(Object)original).gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        Object reference = value as Object;
                        if (reference != null && copies.ContainsKey(reference))
                        {
                            field.SetValue(pair.Value, copies[reference]);
                        }
                        else if (value == null || reference != null || field.FieldType.IsValueType || value is string)
                        {
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            return (T)copies[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.parent = parent;
            foreach (Component component in source.components)
            {
                if (component != source.transform)
                {
                    copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>
        /// The live objects of a type, in the order they were made; prefabs are not in the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                T component = go.GetComponent<T>();
                if (component != null && go.activeInHierarchy && !go.asset)
                {
                    found.Add(component);
                }
            }
            return found.ToArray();
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
