// A stand-in for the Unity engine, not the engine itself: its objects, components and messages, as
// far as the game's scripts use them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        public string name;
        internal bool destroyed;

        public int GetInstanceID() => id;

        /// <summary>
        /// Removal is immediate and works only for a GameObject; a component turns into null and
        /// fails. Unity delays destruction until after the current Update loop and can destroy a
        /// single component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Remove(obj as GameObject);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        /// <summary>
        /// Copies the object with its children and components; references into its tree point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (System.Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object copied))
                        {
                            field.SetValue(component, copied);
                        }
                    }
                }
            }
            copy.transform.position = position;
            // The copy is always made active and the rotation is ignored, unlike Unity, whose
            // clone keeps the original's active state.
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.MemberwiseClone();
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// The position is a world position that does not follow a parent when the parent moves,
        /// unlike Unity's Transform.
        /// </summary>
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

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
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Host side: Awake comes with the next frame, once the scene is wired.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake inside AddComponent when the object is active.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        /// <summary>
        /// Messages reach private methods by name, as the engine's do.
        /// </summary>
        internal void Send(string message, object[] args) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Collider2D : Component
    {
    }
}
