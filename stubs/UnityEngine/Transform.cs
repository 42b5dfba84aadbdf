// Stand-in for Unity's Transform: the parent tree and local position, Euler angles and scale,
// composed through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        /// <summary>
        /// Re-parents and keeps the local values; the scripts set them right after.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Finds a child by name or by a path of names, inactive ones included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform node = this;
            foreach (string step in path.Split('/'))
            {
                node = node.children.Find(child => child.name == step);
                if (node == null)
                {
                    return null;
                }
            }
            return node;
        }

        /// <summary>
        /// This transform and all below it, inactive ones included.
        /// </summary>
        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
            {
                foreach (Transform node in child.Tree())
                {
                    yield return node;
                }
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            Vector3 inParent = localPosition + Turn(scaled, localEulerAngles);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        /// <summary>
        /// Moves along the object's own axes, under a parent of unit scale.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            localPosition += Turn(translation, localEulerAngles);
        }

        /// <summary>
        /// Adds the angles, which is exact for turns about one axis, the only ones the scripts make.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localEulerAngles += eulers;
        }

        /// <summary>
        /// Unity's order: about z, then x, then y.
        /// </summary>
        private static Vector3 Turn(Vector3 v, Vector3 euler)
        {
            float z = euler.z * Mathf.PI / 180, x = euler.x * Mathf.PI / 180, y = euler.y * Mathf.PI / 180;
            v = new Vector3(v.x * Mathf.Cos(z) - v.y * Mathf.Sin(z), v.x * Mathf.Sin(z) + v.y * Mathf.Cos(z), v.z);
            v = new Vector3(v.x, v.y * Mathf.Cos(x) - v.z * Mathf.Sin(x), v.y * Mathf.Sin(x) + v.z * Mathf.Cos(x));
            return new Vector3(v.x * Mathf.Cos(y) + v.z * Mathf.Sin(y), v.y, v.z * Mathf.Cos(y) - v.x * Mathf.Sin(y));
        }
    }
}
