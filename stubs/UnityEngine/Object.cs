// Stands in for the Unity engine: objects, game objects, components and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's null rule: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object o)
        {
            if (o) Engine.destroying.Add(o);
        }

        public static T[] FindObjectsOfType<T>() => Engine.Components<T>().ToArray();

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        // Clones the object with its children and components; references to parts of the original
        // point at the clone's own parts.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var copy = Clone(original, map);
            foreach (var o in map.Values)
            {
                for (var t = o.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is object v && map.TryGetValue(v, out var mine)) f.SetValue(o, mine);
                if (o is Transform tr) tr.children = tr.children.Select(c => (Transform)map[c]).ToList();
                if (o is MonoBehaviour b) (b.awoken, b.started, b.coroutines) = (false, false, new List<IEnumerator>());
            }
            copy.transform.parentTransform = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy);
            return copy;
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            map[source] = copy;
            copy.components = source.components.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
            foreach (var child in source.transform.children) Clone(child.gameObject, map);
            Engine.objects.Add(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Awaken(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Looks at this object, then its children depth first, inactive ones too.
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// This search includes inactive children, as GameObject's form here does; Unity's form
        /// without arguments returns only components found on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 local;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => parentTransform;

        // Positions add up along the parents; rotation and scale do not move children.
        public Vector3 position
        {
            get => parent ? parent.position + local : local;
            set => local = parent ? value - parent.position : value;
        }

        // Keeps the world position, as Unity does by default.
        public void SetParent(Transform p)
        {
            var pos = position;
            parent?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = pos;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        // Runs to the first yield at once; the engine resumes it on later frames.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        public void StopAllCoroutines() => coroutines.Clear();

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        /// <summary>
        /// The type is dropped, so adding a component here never brings along the one it requires;
        /// Unity adds required components automatically.
        /// </summary>
        public RequireComponent(System.Type type) { }
    }

    public class ExecuteInEditMode : System.Attribute { }

    public class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
