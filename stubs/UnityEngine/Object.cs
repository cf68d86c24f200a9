// Stand-in for the Unity engine (not Unity itself): objects, game objects, components and
// behaviours, written from what the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => EngineHost.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject copy = EngineHost.Copy(original as GameObject ?? (original as Component).gameObject, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The clone is always activated, where Unity's clone keeps the original's activeSelf,
            // so an inactive original gives an inactive clone.
            copy.SetActive(true);
            return original is Component c ? (T)(Object)copy.GetComponent(c.GetType()) : (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.objects)
                if (go.activeInHierarchy && go.GetComponent<T>() is T found)
                    return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                EngineHost.ActiveChanged(this, !was);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // RequireComponent is not honoured: Unity's AddComponent also adds the components a
            // type requires, which this does not.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy)
                b.Wake();
            return c;
        }

        // Calls the method of that name, whatever its access, on every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A method name no script has is skipped silently; Unity's SendMessage logs an error
            // by default when nothing receives it.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                    b.Call(methodName, value);
        }

        /// <summary>
        /// Only the plain name is compared; Unity's Find also accepts a path through parents.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.objects.Find(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// A tag with no match gives null; Unity throws a UnityException when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.Find(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        // Active objects only, this one first, as Unity does by default.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            var open = new List<Transform> { transform };
            for (int i = 0; i < open.Count; i++)
            {
                if (!open[i].gameObject.activeInHierarchy)
                    continue;
                foreach (Component c in open[i].gameObject.components)
                    if (c is T t)
                        found.Add(t);
                open.AddRange(open[i].children);
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour b && b.awake && gameObject.activeInHierarchy)
                    b.Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        internal void Wake()
        {
            awake = true;
            Call("Awake");
            if (enabled && !destroyed)
                Call("OnEnable");
        }

        // A message found by name; what it throws is logged and the frame goes on, as in Unity.
        internal void Call(string message, object arg = null)
        {
            if (!methods.TryGetValue((GetType(), message), out MethodInfo m))
                methods[(GetType(), message)] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Resources
    {
        // Every object and component, inactive ones too.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            EngineHost.objects.SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int frame;
        internal bool done;
        internal Coroutine waiting;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
