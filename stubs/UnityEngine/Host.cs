// Stand-in for the Unity engine: the player loop. The public members here are host-side calls, made only by
// the example and the tests to act as Unity's player (build and load the scene, run frames, feed input,
// deliver physics contacts); the game's scripts never call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameStep = 1f / 60f;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double clock;

        /// <summary>Host side: while true, new game objects are prefab assets: no messages, never found.</summary>
        public static bool BuildAssets;
        /// <summary>Host side: set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Host side: exceptions thrown by the game's messages, which Unity logs and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Host side: an asset that Resources.Load finds under this path.</summary>
        public static void Register(string path, Object asset) => resources[path] = asset;

        /// <summary>Host side: loads a hierarchy built as an asset into the scene, as a scene load does.</summary>
        public static void Spawn(GameObject root)
        {
            foreach (var g in Tree(root))
            {
                g.asset = false;
                scene.Add(g);
            }
            WakeTree(root);
        }

        /// <summary>Host side: calls every [RuntimeInitializeOnLoadMethod] of the assembly.</summary>
        public static void RunInitializeOnLoadMethods(Assembly assembly)
        {
            foreach (var method in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) method.Invoke(null, null);
        }

        /// <summary>Host side: one frame of FrameStep seconds, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameStep * Time.timeScale;
            clock += Time.deltaTime;
            Input.BeginFrame();
            Flush();
            RunStarts();
            foreach (var m in Behaviours()) if (Ready(m)) Send(m, "Update");
            RunInvokes();
            foreach (var m in Behaviours()) if (Ready(m)) Send(m, "LateUpdate");
            Flush();
        }

        /// <summary>Host side: runs frames for that many unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameStep) && !QuitRequested; i++) Frame();
        }

        /// <summary>Host side: everything in the scene destroyed (OnDestroy run), so the next scene starts clean.</summary>
        public static void Unload()
        {
            for (int i = scene.Count - 1; i >= 0; i--)
                if (i < scene.Count && scene[i].transform.parent == null) DestroyNow(scene[i]);
            scene.Clear();
            starting.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            resources.Clear();
            Errors.Clear();
            Input.BeginFrame(); // what was pressed now counts,
            Input.BeginFrame(); // and then nothing is
            Time.timeScale = 1;
            QuitRequested = BuildAssets = false;
        }

        /// <summary>Host side: Fire1 down, the mouse at that screen point; seen by the next frame.</summary>
        public static void Press(float x, float y) => Input.Set(true, false, null, x, y);
        /// <summary>Host side: Fire1 up, the mouse at that screen point; seen by the next frame.</summary>
        public static void Release(float x, float y) => Input.Set(false, true, null, x, y);

        /// <summary>Host side: a key down for one frame, then up for the next.</summary>
        public static void Key(KeyCode key)
        {
            Input.Set(false, false, (key, true), Input.mousePosition.x, Input.mousePosition.y);
            Frame();
            Input.Set(false, false, (key, false), Input.mousePosition.x, Input.mousePosition.y);
        }

        /// <summary>Host side, the physics' part: OnTriggerEnter2D on target, from other's collider.</summary>
        public static void Trigger(GameObject target, GameObject other) => SendMessage(target, "OnTriggerEnter2D", other.GetComponent<Collider2D>());

        /// <summary>Host side, the physics' part: OnCollisionEnter2D on target, from other.</summary>
        public static void Collide(GameObject target, GameObject other) => SendMessage(target, "OnCollisionEnter2D", new Collision2D(other));

        /// <summary>Host side: the live components of that type, in creation order.</summary>
        public static List<Component> Components(Type type) => Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();

        internal static void SendMessage(GameObject target, string method, params object[] args)
        {
            foreach (var m in target.components.OfType<MonoBehaviour>().ToList()) Send(m, method, args);
        }

        internal static void Created(GameObject g)
        {
            g.asset = BuildAssets;
            if (!g.asset) scene.Add(g);
        }

        internal static List<GameObject> Live() => scene.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Ready(MonoBehaviour m) => !m.destroyed && m.started && m.enabled && m.gameObject.activeInHierarchy;

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var child in g.transform.children.ToList())
                foreach (var d in Tree(child.gameObject)) yield return d;
        }

        internal static void WakeTree(GameObject root)
        {
            if (root.asset) return;
            foreach (var g in Tree(root).ToList())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m) || m.destroyed) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled) Send(m, "OnEnable");
            if (!m.started && !starting.Contains(m)) starting.Add(m);
        }

        internal static void Deactivate(GameObject root)
        {
            if (root.asset) return;
            foreach (var g in Tree(root).Where(g => g.activeInHierarchy).ToList())
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                    if (m.awoken && m.enabled) Send(m, "OnDisable");
        }

        static void RunStarts()
        {
            starting.RemoveAll(m => m.destroyed);
            List<MonoBehaviour> ready;
            while ((ready = starting.Where(m => m.enabled && m.gameObject.activeInHierarchy).ToList()).Count > 0)
                foreach (var m in ready)
                {
                    starting.Remove(m);
                    m.started = true;
                    if (!m.destroyed) Send(m, "Start");
                }
        }

        static void RunInvokes()
        {
            while (true)
            {
                var due = invokes.Where(i => i.due <= clock).OrderBy(i => i.due).FirstOrDefault();
                if (due.target is null) return;
                invokes.Remove(due);
                if (due.target) Send(due.target, due.method);
            }
        }

        /// <summary>Host side: destroys what a host call destroyed, as the end of its frame would.</summary>
        public static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                var queued = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in queued) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                var all = Tree(g).ToList();
                foreach (var d in all)
                    foreach (var m in d.components.OfType<MonoBehaviour>().ToList()) Finish(m);
                foreach (var d in all)
                {
                    d.destroyed = d.transform.destroyed = true;
                    foreach (var c in d.components) c.destroyed = true;
                    scene.Remove(d);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m) Finish(m);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Finish(MonoBehaviour m)
        {
            if (!m.awoken || m.destroyed) return;
            if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnDisable");
            Send(m, "OnDestroy");
        }

        // Messages are found by name on the class or its bases, with any access, as Unity finds them.
        internal static void Send(MonoBehaviour target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                for (var t = target.GetType(); info == null && t != null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[key] = info;
            }
            if (info == null || info.GetParameters().Length != args.Length) return;
            try
            {
                info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? pose) where T : Object
        {
            var root = original is Component component ? component.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(root, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            if (pose.HasValue)
            {
                copy.transform.localPosition = pose.Value.position;
                copy.transform.localRotation = pose.Value.rotation;
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            WakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        // Public and [SerializeField] fields are copied; references into the copied hierarchy point at the copies.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case System.Collections.IList list:
                    var listCopy = (System.Collections.IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            var type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || value is Delegate) return value;
            var copy = Activator.CreateInstance(type);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
