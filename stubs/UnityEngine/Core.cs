// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour) and its player loop. Plain and single-threaded: no rendering, no
// physics. The host (the stand-in player or a test) registers scenes and drives Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Passing a component fails this cast here, while Unity's overload clones that
            // component's GameObject and returns the matching component.
            var copy = (GameObject)Engine.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            // A component passed here is ignored, and for a child the whole root is kept. Unity
            // keeps a component's GameObject and only acts on root objects.
            if (obj is GameObject go) go.transform.root.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, asset;
        public bool activeSelf => active;
        public string tag { get; set; } = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            asset = Engine.buildingAsset;
            if (!asset) Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity calls OnEnable and OnDisable when activation changes. This stub calls neither and
        /// only runs Awake on behaviours not yet woken.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.AwakeTree(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && !asset && !Engine.building && activeInHierarchy) Engine.Awake(b);
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                foreach (var m in Engine.Methods(mb.GetType(), methodName))
                {
                    var ps = m.GetParameters();
                    if (ps.Length > 1 || (ps.Length == 1 && value == null)) continue;
                    received = true;
                    object[] args = ps.Length == 0 ? null : new[] { Engine.Convert(value, ps[0].ParameterType) };
                    Engine.Call(() => m.Invoke(mb, args));
                    break;
                }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Only a whole-name match is tried here, while Unity treats a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] GameObject _gameObject;
        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                var found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Rotation and position here ignore the parent's rotation and scale. A world position is
        /// just the parent's position plus the local offset, and rotation is the local one. In
        /// Unity both compose with the parent's full transform.
        /// </summary>
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = world;
            }
        }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Vector3 forward => rotation * Vector3.forward;

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 point)
        {
            var dir = point - position;
            if (dir.magnitude > 0) rotation = Quaternion.LookRotation(dir);
        }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            rotation = relativeTo == Space.World ? Quaternion.Euler(eulers) * rotation : rotation * Quaternion.Euler(eulers);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        [NonSerialized] internal bool awoken, started;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var job = new Engine.Job { owner = this };
            job.step = () =>
            {
                if (!routine.MoveNext()) return false;
                job.frame = Engine.frameCount + 1;
                // Any yielded value other than WaitForSeconds resumes on the next frame. That
                // includes a Coroutine or IEnumerator, which Unity would wait on until it
                // finishes.
                job.time = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                return true;
            };
            if (Engine.Call(job.step)) Engine.jobs.Add(job);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) => Schedule(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Schedule(methodName, time, repeatRate);

        void Schedule(string methodName, float delay, float rate)
        {
            // A missing method throws InvalidOperationException here, while Unity logs an error
            // and schedules nothing.
            var m = Engine.Methods(GetType(), methodName).First(x => x.GetParameters().Length == 0);
            var job = new Engine.Job { owner = this, time = Time.time + delay };
            job.step = () =>
            {
                m.Invoke(this, null);
                job.time += rate;
                return rate > 0;
            };
            Engine.jobs.Add(job);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The player loop: scenes, frames, destroys, coroutines and invokes.</summary>
    public static class Engine
    {
        internal class Job { public MonoBehaviour owner; public int frame; public float time; public Func<bool> step; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Job> jobs = new List<Job>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static bool building, buildingAsset;
        internal static int frameCount;
        internal static int? pendingScene;
        internal static string sceneName = "";
        static System.Random jitter = new System.Random(1);
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Scene builders by index: the name and the code that creates its objects.</summary>
        public static readonly Dictionary<int, (string name, Action build)> Scenes = new Dictionary<int, (string, Action)>();
        /// <summary>Where Debug.Log lines go.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        public static string SceneName => sceneName;
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

        /// <summary>Drops every object, asset, job and input, and reseeds time and Random.</summary>
        public static void Reset(int seed = 1)
        {
            objects.Clear(); destroyQueue.Clear(); jobs.Clear(); tickers.Clear(); assets.Clear(); Scenes.Clear();
            frameCount = 0; pendingScene = null; sceneName = ""; QuitRequested = false;
            jitter = new System.Random(seed);
            Random.rng = new System.Random(seed);
            Time.time = Time.deltaTime = 0; Time.timeScale = 1;
            Input.Reset();
            Resources.Fallback = null;
        }

        public static void LoadScene(int index)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Kill(o);
            objects.RemoveAll(o => o.destroyed);
            var scene = Scenes[index];
            sceneName = scene.name;
            building = true;
            try { scene.build(); } finally { building = false; }
            foreach (var o in objects.ToList()) AwakeTree(o);
        }

        /// <summary>Runs one frame of about 1/30 s.</summary>
        public static void Frame()
        {
            frameCount++;
            float length = 1f / 30 + (float)(jitter.NextDouble() - 0.5) * 0.002f;
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live().Where(b => b.awoken && !b.started).ToList()) { b.started = true; Lifecycle(b, "Start"); }
            foreach (var b in Live().Where(b => b.started)) Lifecycle(b, "Update");
            foreach (var t in tickers.ToList()) if (!Call(t)) tickers.Remove(t);
            foreach (var job in jobs.ToList())
            {
                // Jobs stop only when their owner is destroyed, while Unity also stops coroutines
                // when the owner's object is deactivated.
                if (!job.owner) { jobs.Remove(job); continue; }
                if (frameCount < job.frame || Time.time < job.time) continue;
                if (!Call(job.step)) jobs.Remove(job);
            }
            foreach (var b in Live().Where(b => b.started)) Lifecycle(b, "LateUpdate");
            foreach (var o in destroyQueue.ToList()) Kill(o);
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
            jobs.RemoveAll(j => !j.owner);
            if (pendingScene is int next) { pendingScene = null; LoadScene(next); }
        }

        /// <summary>Builds a Resources asset: objects made by build are kept out of the scene.</summary>
        public static void Asset(string path, Func<Object> build)
        {
            buildingAsset = true;
            try { assets[path] = build(); } finally { buildingAsset = false; }
        }

        static IEnumerable<Behaviour> Live() =>
            objects.ToList().Where(o => !o.destroyed).SelectMany(o => o.components.OfType<Behaviour>().ToList())
                .Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

        static void Lifecycle(Behaviour b, string method)
        {
            foreach (var m in Methods(b.GetType(), method).Where(m => m.GetParameters().Length == 0).Take(1))
                Call(() => m.Invoke(b, null));
        }

        internal static void Awake(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Lifecycle(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || go.asset || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Awake(b);
            foreach (Transform child in go.transform) AwakeTree(child.gameObject);
        }

        static void Kill(Object o)
        {
            // No OnDisable or OnDestroy message is sent here, unlike Unity.
            o.destroyed = true;
            if (o is GameObject go)
            {
                foreach (var c in go.components) c.destroyed = true;
                foreach (Transform child in go.transform) Kill(child.gameObject);
                if (go.transform.parent != null && !go.transform.parent.destroyed) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
        }

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
            return methodCache[(type, name)] = list.ToArray();
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Runs a callback; an exception is logged with its stack trace, as Unity does.</summary>
        internal static void Call(Action action) => Call(() => { action(); return true; });
        internal static bool Call(Func<bool> action)
        {
            try { return action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return false;
            }
        }

        internal static Object Clone(Object original)
        {
            // A component original throws here, while Unity would clone its GameObject and return
            // the matching component.
            if (!(original is GameObject src)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var copy = CloneTree(src, null, map, pairs);
            copy.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            AwakeTree(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.rotation = src.transform.rotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        // Unity copies the serialized fields: all of an engine component's, the public ones of a script's.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private script fields marked [SerializeField] are skipped here, though Unity
                    // copies them.
                    if (f.IsNotSerialized || (!engine && !f.IsPublic)) continue;
                    var ft = f.FieldType;
                    // Arrays, lists and serializable plain classes keep their constructor values
                    // here, while Unity copies them.
                    if (!ft.IsValueType && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft)) continue;
                    var v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    f.SetValue(to, v);
                }
            }
        }
    }
}
