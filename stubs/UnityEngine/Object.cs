// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms.
// Only the members the game's scripts call; the host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Objects, components and transforms with Unity's fake-null rules. A GameObject registers with
    /// Engine when it is built, and AddComponent, SetActive, Destroy and Instantiate hand off to
    /// Engine, which sends Awake and the other messages.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDestroyed() { return destroyed; }

        static bool IsNull(Object o) { return (object)o == null || o.IsDestroyed(); }

        // Unity's fake null: a destroyed object compares equal to null and is false as a bool.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { Engine.Keep(target); }
        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab, active = true, kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { owner = this });
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        /// <summary>
        /// This stub never sends OnEnable or OnDisable itself: deactivating sends nothing and
        /// activating only awakens, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.Activated(this);
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Hierarchy()) yield return g;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => need.type.IsInstanceOfType(c))) AddComponent(need.type);
            Component c = Attach(type);
            Engine.Added(c);
            return c;
        }
        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null); }

        /// <summary>
        /// Compares the whole name, so "a/b" matches only an object named exactly that; Unity's
        /// Find treats '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Live().FirstOrDefault(g => g.tag == tag);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        internal override bool IsDestroyed() { return destroyed || owner.destroyed; }

        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
        public Rigidbody2D rigidbody2D { get { return owner.GetComponent<Rigidbody2D>(); } }
        public ParticleSystem particleSystem { get { return owner.GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
        public Camera camera { get { return owner.GetComponent<Camera>(); } }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, time, () => Engine.Call(this, methodName, null));
        }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;
        // The offset from the parent; rotation and scale are the object's own.
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Unlike Unity, a parent's rotation and scale never move a child: the world position is
        /// just the parent's position plus localPosition.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
            }
        }
        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
            set { eulerAngles = value.eulerAngles; }
        }
        static float Wrap(float angle) { angle %= 360f; return angle < 0 ? angle + 360f : angle; }

        public void Rotate(float x, float y, float z) { eulerAngles = euler + new Vector3(x, y, z); }
        public void Rotate(Vector3 angles) { Rotate(angles.x, angles.y, angles.z); }
        public void Translate(Vector3 translation) { position = position + translation; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public sealed class Coroutine { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
