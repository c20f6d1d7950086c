// Stand-in for Unity's engine API (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        [NonSerialized] internal bool destroyed, dying;

        public Object() { if (!(this is GameObject) && !(this is Component)) Engine.plainObjects.Add(this); }

        public virtual string name { get => _name; set => _name = value ?? ""; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

        internal Object CloneShallow() => (Object)MemberwiseClone();
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal int addOrder;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go?.tag; set { if (go != null) go.tag = value; } }
        public bool active { get => go != null && go.activeSelf; set => go?.SetActive(value); }

        public T GetComponent<T>() where T : class => go?.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => go?.GetComponentInChildren<T>();

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();

        public void SendMessage(string methodName, SendMessageOptions options) => go?.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        /// <summary>
        /// Setting enabled only stores the flag here, with no OnEnable or OnDisable sent, unlike
        /// Unity, which calls those methods when a script's enabled state changes.
        /// </summary>
        public bool enabled { get => _enabled; set => _enabled = value; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double waitUntil;
        internal Coroutine waitFor;
        internal bool done;
        internal int frame;
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Every operation here reports finished from the start, unlike Unity, whose asynchronous
        /// operations keep isDone false until the work completes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.target == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            if (go == null || go.isAsset || !go.activeInHierarchy)
            {
                Engine.ReportError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.done = true;
            }
            else if (Engine.StepCoroutine(c)) Engine.coroutines.Add(c);
            return c;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;
        readonly Transform _transform;
        string _tag = "Untagged";
        internal bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Engine.Attach(this, _transform);
            Engine.objects.Add(this);
        }

        public Transform transform => _transform;
        public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            // Deactivating only clears the flag in this stub and sends no OnDisable, unlike Unity,
            // which calls OnDisable on the scripts of the object and of its children.
            if (value && activeInHierarchy) Engine.AwakeTree(this);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return null;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() where T : class
        {
            if (activeInHierarchy) { var t = GetComponent<T>(); if (t != null) return t; }
            foreach (var ch in _transform.children) { var t = ch.gameObject.GetComponentInChildren<T>(); if (t != null) return t; }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Engine.ReportError("AddComponent failed: " + type);
                return null;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            Engine.OnAdded(c);
            return c;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            if (isAsset || destroyed || !activeInHierarchy) return;
            bool found = false;
            foreach (var c in components.ToArray())
            {
                if (c.destroyed) continue;
                var m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                found = true;
                Engine.Call(c, m);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Engine.ReportError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.objects)
                if (!g.destroyed && !g.isAsset && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
