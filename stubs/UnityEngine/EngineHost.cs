// Stand-in for the Unity engine (not Unity itself): the player loop that a host drives. Each
// Frame is 0.02 s of game time; contacts between colliders are declared by the host, since there
// is no collision solver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        static readonly List<Contact> contacts = new List<Contact>();
        static double now;

        // Raised at the input step of each frame, for the input library.
        public static event Action InputUpdate;

        sealed class Contact
        {
            public Collider2D a, b;
            public int state; // 0 entering, 1 touching, 2 parting
        }

        // One frame: pending Starts, input, the fixed step and contacts (unless paused), Update,
        // coroutines, visibility, end-of-frame coroutines, destroys and a pending scene load. A load
        // asked for between frames, as the host's first one is, is done before the frame.
        public static void Frame()
        {
            Load();
            Time.frameCount++;
            now += 0.02 * Time.timeScale;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time = (float)now;
            foreach (MonoBehaviour b in Scripts())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            Input.Update();
            InputUpdate?.Invoke();
            // FixedUpdate and the Rigidbody2D step run exactly once per frame here, with the
            // frame's 0.02 s scaled delta, and are skipped while timeScale is 0; Unity runs the
            // fixed step zero or more times per frame to keep pace with fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy)
                        go.GetComponent<Rigidbody2D>()?.Step(Time.deltaTime);
                StepContacts();
            }
            Send("Update");
            RunCoroutines(false);
            CheckVisibility();
            RunCoroutines(true);
            foreach (var d in destroys.ToArray())
                if (d.time <= now + 1e-6)
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            Load();
        }

        // Forgets every object, coroutine and contact, and sets time and input back to their start.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
            now = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.Reset();
            SceneManager.Reset();
        }

        // The colliders of a and b start touching; false where either has none.
        public static bool Touch(GameObject a, GameObject b) => SetContact(a, b, true);

        // The colliders of a and b stop touching.
        public static bool Part(GameObject a, GameObject b) => SetContact(a, b, false);

        static bool SetContact(GameObject a, GameObject b, bool touch)
        {
            Collider2D ca = a?.GetComponent<Collider2D>(), cb = b?.GetComponent<Collider2D>();
            if (ca == null || cb == null)
                return false;
            Contact c = contacts.Find(x => x.a == ca && x.b == cb || x.a == cb && x.b == ca);
            if (touch && c == null)
                contacts.Add(new Contact { a = ca, b = cb });
            else if (touch && c.state == 2)
                c.state = 1;
            else if (!touch && c != null && c.state == 0)
                contacts.Remove(c);
            else if (!touch && c != null)
                c.state = 2;
            return true;
        }

        static void StepContacts()
        {
            foreach (Contact c in contacts.ToArray())
            {
                if (c.a.destroyed || c.b.destroyed)
                {
                    contacts.Remove(c);
                    continue;
                }
                if (!c.a.isActiveAndEnabled || !c.b.isActiveAndEnabled)
                    continue;
                bool trigger = c.a.isTrigger || c.b.isTrigger;
                // A touching non-trigger pair gets no message after its Enter, whereas Unity sends
                // OnCollisionStay2D while the contact lasts; unlike Unity, no Rigidbody2D is
                // needed on either object for any of these messages.
                string kind = c.state == 0 ? "Enter" : c.state == 2 ? "Exit" : trigger ? "Stay" : null;
                if (kind == null)
                    continue;
                string message = (trigger ? "OnTrigger" : "OnCollision") + kind + "2D";
                c.a.gameObject.SendMessage(message, trigger ? c.b : new Collision2D(c.b));
                c.b.gameObject.SendMessage(message, trigger ? c.a : new Collision2D(c.a));
                if (c.state == 2)
                    contacts.Remove(c);
                else
                    c.state = 1;
            }
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awake).ToList();

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Scripts())
                if (b.started && b.isActiveAndEnabled)
                    b.Call(message);
        }

        // In place of a renderer: a sprite whose object leaves the main camera's view (16:9).
        static void CheckVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null)
                return;
            Vector3 c = cam.transform.position;
            float h = cam.orthographicSize, w = h * 16 / 9;
            foreach (GameObject go in objects.ToArray())
            {
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr == null || go.destroyed)
                    continue;
                Vector3 p = go.transform.position;
                bool visible = sr.isActiveAndEnabled && Mathf.Abs(p.x - c.x) <= w && Mathf.Abs(p.y - c.y) <= h;
                // Only the change from visible to invisible is sent: unlike Unity, OnBecameVisible
                // is never sent, and other cameras and the sprite's bounds play no part.
                if (sr.visible && !visible && go.activeInHierarchy)
                    go.SendMessage("OnBecameInvisible");
                sr.visible = visible;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield; one that ends hands on to the coroutine waiting for it.
        static void Step(Coroutine c)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                    break;
                object y = c.routine.Current;
                c.wait = y is WaitForSeconds w ? now + w.seconds : y;
                c.frame = Time.frameCount;
                if (!(y is Coroutine inner) || !inner.done)
                {
                    if (y is Coroutine i)
                        i.waiting = c;
                    return;
                }
            }
            c.done = true;
            if (c.waiting != null && !c.waiting.done && c.waiting.wait == c)
                Step(c.waiting);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.frame >= Time.frameCount && !endOfFrame)
                    continue;
                if (endOfFrame ? c.wait is WaitForEndOfFrame : c.wait is double t ? t <= now + 1e-6 : !(c.wait is YieldInstruction))
                    Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.ForEach(c => c.done |= c.owner == owner);

        // Awake on first activation, then OnEnable; OnDisable and the end of coroutines on deactivation.
        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (active && !b.awake)
                        b.Wake();
                    else if (b.enabled && b.awake)
                        b.Call(active ? "OnEnable" : "OnDisable");
                    if (!active)
                        StopCoroutines(b);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, active);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
                destroys.Add((obj, now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is Transform t)
                obj = t.gameObject;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    ActiveChanged(go, false);
                go.transform.parent?.children.Remove(go.transform);
                Forget(go);
                return;
            }
            if (obj is MonoBehaviour b && b.awake && b.isActiveAndEnabled)
                b.Call("OnDisable");
            if (obj is MonoBehaviour m)
                StopCoroutines(m);
            ((Component)obj).gameObject.components.Remove((Component)obj);
            obj.destroyed = true;
        }

        static void Forget(GameObject go)
        {
            go.transform.children.ForEach(child => Forget(child.gameObject));
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        // A copy of the object and its children, each component with its serialized fields.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(false);
            copy.transform.parent = parent;
            Fill(original, copy);
            return copy;
        }

        static void Fill(GameObject from, GameObject to)
        {
            to.tag = from.tag;
            foreach (Component c in from.components)
            {
                Component d = c is Transform ? to.transform : to.AddComponent(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(d, f.GetValue(c) is Array a ? a.Clone() : f.GetValue(c));
                if (c is Behaviour b)
                    ((Behaviour)d).enabled = b.enabled;
            }
            foreach (Transform child in from.transform.children)
            {
                var g = new GameObject(child.name);
                g.SetActive(child.gameObject.activeSelf);
                g.transform.parent = to.transform;
                Fill(child.gameObject, g);
            }
        }

        static void Load()
        {
            string name = SceneManager.pending;
            if (name == null)
                return;
            SceneManager.pending = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept)
                    DestroyNow(go);
            SceneManager.Loaded(name);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        /// <summary>
        /// Only the type name, message and first stack-trace line go to standard error; Unity logs
        /// the whole trace.
        /// </summary>
        public static void LogException(Exception e) =>
            Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace?.Split('\n')[0]}");
    }

    // Legacy input: the host sets keys ("w", "mouse 1") and axes between frames.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An unknown key name gives false here, where Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetMouseButton(int button) => held.Contains("mouse " + button);
        /// <summary>
        /// An axis the host never set reads 0, with no smoothing; Unity throws an ArgumentException
        /// for an axis its input settings do not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        public static void SetKey(string name, bool isDown)
        {
            if (isDown)
                pressed.Add(name);
            else
                pressed.Remove(name);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void Update()
        {
            down.Clear();
            down.UnionWith(pressed.Except(held));
            held.Clear();
            held.UnionWith(pressed);
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
            axes.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    // Loads take effect at the end of the frame: every root object not kept is destroyed first.
    public static class SceneManager
    {
        static Scene active;
        internal static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        /// <summary>
        /// Any name is accepted and only recorded: the load makes no objects, where Unity logs an
        /// error for a scene missing from the build.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Loaded(string name)
        {
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = default;
            pending = null;
            sceneLoaded = null;
        }
    }
}
