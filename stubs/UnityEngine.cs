// Stand-in for the Unity engine's object model and player loop (UnityEngine): objects, components,
// the scene's callbacks (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, found by name),
// coroutines and a loop of fixed 1/60 s frames. Engine is the host's part: it starts a scene built
// in code, runs frames and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Components keep their own name here, null unless set, whereas in Unity a component's
        /// name is its GameObject's.
        /// </summary>
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null;
        // As in Unity, a destroyed object, or a component of one, equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
        static bool Gone(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects can be cloned here, whereas Unity also takes a component, copies
            // its GameObject and returns the copy's component.
            GameObject clone = ((GameObject)original).Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Propagate(clone);
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Destroy acts at once, only on GameObjects, and calls no OnDestroy, whereas Unity
            // also destroys single components and waits until the current Update loop is over.
            GameObject go = (GameObject)obj;
            go.SetActive(false);
            go.transform.SetParent(null);
            foreach (GameObject each in Engine.Subtree(go))
            {
                each.destroyed = true;
                Engine.objects.Remove(each);
            }
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            Object[] found = Engine.objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool hidden;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A new object gets a RectTransform here, whereas in Unity a plain new GameObject gets a
        /// Transform.
        /// </summary>
        public GameObject(string name) : this(name, new RectTransform()) { }

        GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t;
            Add(t);
            Engine.objects.Add(this);
        }

        void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Add(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Engine.Propagate(this);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name, (Transform)transform.Copy());
            copy.activeSelf = activeSelf;
            foreach (Component c in components.Skip(1))
                copy.Add(c.Copy());
            copy.transform.SetParent(parent);
            foreach (Transform child in transform)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        /// <summary>
        /// position and localPosition are separate fields here, so setting one, or reparenting,
        /// leaves the other as it was, unlike Unity's transforms.
        /// </summary>
        public Vector3 position;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            copy.parent = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> magic = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started, isEnabled;

        /// <summary>
        /// These coroutines are not tied to their object: they keep running when it is deactivated
        /// or destroyed, whereas Unity stops them.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(routine);

        public Coroutine StartCoroutine(string methodName, object value) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, new[] { value }));

        internal void Call(string method)
        {
            if (!magic.TryGetValue((GetType(), method), out MethodInfo m))
                magic[(GetType(), method)] = m = GetType().GetMethod(method, Any, null, Type.EmptyTypes, null);
            if (m != null)
                ((Action)m.CreateDelegate(typeof(Action), this))();
        }

        /// <summary>
        /// Brings the callbacks in line with the object's state: Awake once, then OnEnable or
        /// OnDisable as it becomes active or inactive in the hierarchy.
        /// </summary>
        internal void Wake(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (active && enabled && !isEnabled)
            {
                isEnabled = true;
                Call("OnEnable");
            }
            else if (!active && isEnabled)
            {
                isEnabled = false;
                Call("OnDisable");
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = copy.isEnabled = false;
            return copy;
        }
    }

    /// <summary>
    /// Unity resumes a coroutine waiting on this at the end of the same frame, not in the next one.
    /// </summary>
    public class WaitForEndOfFrame { }

    /// <summary>
    /// Runs at once up to its first yield; null and WaitForEndOfFrame resume it next frame, a
    /// yielded Coroutine when that one ends.
    /// </summary>
    public class Coroutine
    {
        readonly IEnumerator routine;
        Coroutine caller;
        bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
            Step();
        }

        internal void Step()
        {
            Engine.coroutines.Remove(this);
            if (!routine.MoveNext())
            {
                done = true;
                caller?.Step();
                return;
            }
            if (routine.Current is Coroutine inner && !inner.done)
                inner.caller = this;
            else
                Engine.coroutines.Add(this);
        }
    }

    /// <summary>
    /// The host's part, not Unity's API: starts the scene built in code, runs frames, clears it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static bool loaded;

        public static IEnumerable<GameObject> Objects => objects.Where(go => !go.hidden).ToList();

        /// <summary>
        /// Every object exists; Awake and OnEnable now run object by object in creation order.
        /// </summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToList())
                Sync(go);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                foreach (MonoBehaviour b in Live().Where(b => !b.started))
                {
                    b.started = true;
                    b.Call("Start");
                }
                if (Time.timeScale != 0)
                    foreach (MonoBehaviour b in Live())
                        b.Call("FixedUpdate");
                foreach (MonoBehaviour b in Live())
                    b.Call("Update");
                foreach (Coroutine c in coroutines.ToList())
                    c.Step();
            }
        }

        public static void Clear()
        {
            foreach (GameObject go in objects)
                go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            loaded = false;
            Time.timeScale = 1;
        }

        static List<MonoBehaviour> Live() =>
            objects.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.isEnabled).ToList();

        internal static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Subtree(t.gameObject)));

        internal static void Sync(GameObject go)
        {
            if (!loaded)
                return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                b.Wake(active);
        }

        internal static void Propagate(GameObject go)
        {
            Sync(go);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Propagate(child.gameObject);
        }
    }
}
