// Stand-in for the Unity engine: objects, game objects and components, with Unity's lifecycle
// (Awake and OnEnable on activation, Start before the first Update, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction happens at once in this stub, with OnDisable and OnDestroy called before
        /// Destroy returns, whereas Unity delays it until after the current Update loop; a
        /// Transform is only marked destroyed here, where Unity refuses to destroy it and logs an
        /// error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Cloner.Clone(original, null);
            Transform t = clone is GameObject go ? go.transform : ((Component)(Object)clone).transform;
            // Position and rotation are set only after Cloner.Clone has already run Awake and
            // OnEnable on the copy, so those see the original's transform, whereas in Unity they
            // already see the given position and rotation.
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object => Scene.LiveComponents().OfType<T>().FirstOrDefault();

        public override string ToString() => name;
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual bool Enabled => true;
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Messages.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;

        internal override bool Enabled => isEnabled;

        internal void SetEnabledSilently(bool value) => isEnabled = value;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null) coroutine.Stop();
        }

        /// <summary>Starts the named method of this script as a coroutine.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine coroutine = StartCoroutine((IEnumerator)Messages.Find(GetType(), methodName).Invoke(this, null));
            coroutine.methodName = methodName;
            return coroutine;
        }

        /// <summary>Stops every coroutine started by this method's name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Enable(instance);
            return instance;
        }

        internal static void Enable(ScriptableObject instance)
        {
            Messages.Send(instance, "Awake");
            Messages.Send(instance, "OnEnable");
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool isPrefab;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            transform.awoken = true;
            Scene.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        internal void SetActiveSilently(bool value) => active = value;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Scene.ActiveChanged(this, was);
        }

        /// <summary>Calls the named method on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored in this stub, so no error is logged when no
            // component has the method, unlike Unity with RequireReceiver, which logs one.
            foreach (Component c in components.ToArray()) Messages.Send(c, methodName, value);
        }

        /// <summary>Calls the named method on every component of this object and of its descendants.</summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            // As in SendMessage, the options argument is ignored in this stub, so a message that
            // no component receives logs no error.
            foreach (Component c in GetComponentsInChildren<Component>(true)) Messages.Send(c, methodName);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy) Scene.Awaken(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal IReadOnlyList<Component> Components => components;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform) child.gameObject.Collect(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal void RemoveComponent(Component component)
        {
            if (component.awoken && activeInHierarchy && component.Enabled) Messages.Send(component, "OnDisable");
            if (component.awoken) Messages.Send(component, "OnDestroy");
            if (component is MonoBehaviour mb) mb.StopAllCoroutines();
            components.Remove(component);
            component.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.Cast<Transform>().ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray())
                if (!(c is Transform)) RemoveComponent(c);
            destroyed = transform.destroyed = true;
            transform.parent = null;
            Scene.objects.Remove(this);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>The loaded scene: every live game object, and the lifecycle calls that follow activation.</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static void Awaken(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Messages.Send(component, "Awake");
            }
            if (component.Enabled && component.gameObject.activeInHierarchy) Messages.Send(component, "OnEnable");
        }

        /// <summary>Runs Awake/OnEnable or OnDisable over the subtree whose activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive) return;
            foreach (Component c in go.Components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                if (isActive) Awaken(c);
                else
                {
                    if (c.Enabled && c.awoken) Messages.Send(c, "OnDisable");
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.Cast<Transform>().ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, wasActive);
        }

        internal static IEnumerable<Component> LiveComponents() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components).ToArray();

        internal static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.awoken && !b.destroyed).ToArray();
    }
}
