// A stand-in for the Unity engine: its objects, components and behaviours, only the members that the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // copies a game object into the scene
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)(original as GameObject).Copy();

        // removed from the scene at the frame's end
        public static void Destroy(Object obj) => Player.Destroy((GameObject)obj);

        /// <summary>
        /// Only a GameObject is taken: a component fails at the cast, while Unity's
        /// DestroyImmediate also removes a single component.
        /// </summary>
        public static void DestroyImmediate(Object obj) => Player.Remove((GameObject)obj);

        // as in Unity, a destroyed object compares equal to null
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        private static Object Alive(Object obj) => obj is null || obj.destroyed ? null : obj;
    }

    public class GameObject : Object
    {
        public string name;
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        // a new object is in the scene
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Player.scene.Add(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// No Awake or OnEnable runs here, and Start waits for the next Player.Frame; Unity runs
        /// Awake and OnEnable inside AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that nothing carries gives an empty array; Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Player.scene.Where(o => o.tag == tag).ToArray();

        // a copy with its tag, position, rotation and components with their field values
        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name + "(Clone)") { tag = tag };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components)
            {
                copy.components.Add(component.Copy(copy));
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // arrays are copied too, as Unity's serialization does, so that copies don't share them
        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(copy) is Array array)
                    {
                        field.SetValue(copy, array.Clone());
                    }
                }
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        // world positions: a parent does not carry its children
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // a descendant by the names of the children along the path "a/b/c"
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.gameObject.name == name);
            }
            return found;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool started;

        // turning a behaviour on or off calls its OnEnable or OnDisable
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Player.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Player.Resume(routine);
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The position is set at once; Unity applies MovePosition at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];
        private Material instance;

        public Material material => instance ??= new Material();

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Material
    {
        public Color color;
    }
}
