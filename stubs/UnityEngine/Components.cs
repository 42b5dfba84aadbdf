// Stand-in for Unity's built-in components and assets that the scripts use: physics bodies and
// colliders, renderers, meshes, particles, animation and sound. They keep their state; nothing is
// drawn or heard, and AudioSource prints what it plays.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Touches as a sphere of its radius at its position.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Touches as the box that bounds its mesh's vertices, placed through its transform.
    /// </summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    /// <summary>
    /// A collision reported to the object with the Rigidbody: the collider it touched.
    /// </summary>
    public class Collision
    {
        public Collider collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public class Renderer : Component
    {
        private Material[] instances;

        /// <summary>
        /// This renderer's own materials, made on first use, so a copy of a prefab never shares them.
        /// </summary>
        public Material[] materials
        {
            get { return instances ?? (instances = new Material[] { new Material() }); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>
    /// vertices and triangles hand out copies and take copies, as in Unity.
    /// </summary>
    public class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];
        private int[] triangleArray = new int[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set { vertexArray = (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])triangleArray.Clone(); }
            set { triangleArray = (int[])value.Clone(); }
        }
    }

    public class ParticleSystem : Component
    {
        private Color color = Color.white;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
        }

        public struct MainModule
        {
            private ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                set { system.color = value; }
            }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        /// <summary>
        /// The state it was last told to play.
        /// </summary>
        public string state { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("AudioSource.Play: " + (clip ? clip.name : "no clip"));
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type[] types;

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            types = new Type[] { requiredComponent, requiredComponent2 };
        }
    }
}
