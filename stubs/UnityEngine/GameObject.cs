// Stand-in for Unity's GameObject: a named, tagged object in the scene that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A new object joins the scene at once, after every object made before it.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds first the components that T's RequireComponent names and the object lacks.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            foreach (RequireComponent require in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type type in require.types)
                {
                    if (!components.Exists(type.IsInstanceOfType))
                    {
                        Attach((Component)Activator.CreateInstance(type));
                    }
                }
            }
            return (T)Attach(Activator.CreateInstance<T>());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)component);
            }
            return component;
        }

        /// <summary>
        /// Calls the named method, private ones included, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Engine.Send((MonoBehaviour)component, methodName, value);
                }
            }
        }

        /// <summary>
        /// Sees active objects only. A path such as "Battle/Ball" starts at a root object.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split(new char[] { '/' }, 2);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.name != path[0] || go.asset || !go.activeInHierarchy || (path.Length > 1 && go.transform.parent != null))
                {
                    continue;
                }
                Transform found = path.Length > 1 ? go.transform.Find(path[1]) : go.transform;
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }
}
