// Stand-in for the Unity engine (UnityEngine): the host side. It keeps the scene's objects, loads scenes
// from the host's builders, clones prefabs, runs the frames (life-cycle messages, physics, Invoke timers,
// coroutines, OnGUI, destroys) and reports logs, opened URLs, scene loads and quitting to the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> destroys = new List<Timer>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Camera, Vector3> cameraPositions = new Dictionary<Camera, Vector3>();
        static bool building;
        static string pendingScene;
        static GameObject mouseTarget;
        static int frameCount;

        // What the host sets before a frame.
        public static Vector2 mouse;
        public static bool mouseHeld;
        internal static bool mouseDown, mouseUp, wasHeld;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];

        // What the host hears and sees.
        public static readonly List<string> reports = new List<string>();
        public static Action<string> OnReport;
        public static readonly List<GUIItem> drawn = new List<GUIItem>();
        public static string sceneName;

        class Timer { public Object owner; public float at; public Action action; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float resumeAt; public bool endOfFrame; public int frame; }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        // A prefab is an object outside the scene: never found, updated or awakened; Resources.Load returns it.
        public static GameObject AddPrefab(string name, Func<GameObject> build)
        {
            bool wasBuilding = building;
            building = true;
            GameObject prefab = build();
            building = wasBuilding;
            foreach (GameObject g in prefab.Hierarchy()) g.isPrefab = true;
            prefabs[name] = prefab;
            return prefab;
        }

        // Forgets every object, scene, prefab, timer, preference and input: a new start of the program.
        public static void Reset()
        {
            objects.Clear(); scenes.Clear(); prefabs.Clear(); timers.Clear(); routines.Clear(); destroys.Clear();
            cameraPositions.Clear(); reports.Clear(); drawn.Clear(); keys.Clear();
            touches = new Touch[0];
            mouseHeld = wasHeld = mouseDown = mouseUp = false;
            mouseTarget = null;
            pendingScene = sceneName = null;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Screen.width = 1280; Screen.height = 720;
            PlayerPrefs.DeleteAll();
            Physics2D.Reset();
            Random.generator = new System.Random(1);
            GUI.skin = null;
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToList())
                if (!g.isPrefab && !g.kept && g.transform.parent == null) DestroyNow(g);
            sceneName = name;
            Report("scene: " + name);
            int first = objects.Count;
            building = true;
            try { scenes[name](); } finally { building = false; }
            foreach (GameObject g in objects.Skip(first).ToList()) if (g.activeInHierarchy && !g.isPrefab) Awake(g);
        }

        internal static void RequestLoad(string name) { pendingScene = name; }

        public static void Report(string line)
        {
            reports.Add(line);
            if (OnReport != null) OnReport(line);
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            mouseDown = mouseHeld && !wasHeld;
            mouseUp = !mouseHeld && wasHeld;

            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
            {
                if (!Alive(b)) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            // FixedUpdate and the physics step run exactly once per frame with the frame's delta;
            // Unity runs them zero or more times per frame on its own fixed timestep.
            if (Time.deltaTime > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            MouseEvents();
            Broadcast("Update");
            RunTimers();
            RunRoutines(false);
            Broadcast("LateUpdate");
            foreach (ParticleSystem p in All<ParticleSystem>().ToList()) p.Tick(Time.deltaTime);
            drawn.Clear();
            // Each behaviour's OnGUI runs once per frame here, whereas Unity calls OnGUI several
            // times per frame, once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour b in Behaviours().ToList())
            {
                GUI.skin = null;
                if (Alive(b)) Call(b, "OnGUI", null);
            }
            RunRoutines(true);
            foreach (Timer d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                d.action();
            }
            foreach (Camera c in All<Camera>())
            {
                Vector3 last;
                Vector3 now = c.transform.position;
                c.velocity = cameraPositions.TryGetValue(c, out last) && Time.deltaTime > 0 ? (now - last) * (1f / Time.deltaTime) : Vector3.zero;
                cameraPositions[c] = now;
            }
            wasHeld = mouseHeld;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        // Active objects of the scene, including those kept across loads.
        public static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.isPrefab && !g.destroyed && g.activeInHierarchy).ToList();
        }

        // The components of that type on the active objects.
        internal static IEnumerable<T> All<T>() where T : Component
        {
            return Live().SelectMany(g => g.GetComponents<T>());
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return All<MonoBehaviour>().Where(b => b.enabled && b.awoken);
        }

        static bool Alive(MonoBehaviour b) { return !b.IsDestroyed() && b.enabled && b.gameObject.activeInHierarchy; }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
                if (Alive(b)) Call(b, message, null);
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !building && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) AwakeOne(b);
        }

        internal static void Activated(GameObject g)
        {
            if (building || g.isPrefab || !g.activeInHierarchy) return;
            foreach (GameObject child in g.Hierarchy()) if (child.activeInHierarchy) Awake(child);
        }

        static void Awake(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) AwakeOne(b);
        }

        static void AwakeOne(MonoBehaviour b)
        {
            if (b.awoken || b.IsDestroyed()) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        // Calls a message on one behaviour, public or not; an exception is reported as Unity's console would.
        internal static void Call(MonoBehaviour b, string name, object argument)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report("exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + name
                       + (e.InnerException.StackTrace ?? "").Split('\n').FirstOrDefault());
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[key] = found;
            return found;
        }

        internal static void Send(GameObject g, string name, object argument)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.IsDestroyed()) Call(b, name, argument);
        }

        internal static Type FindType(string name)
        {
            return typeof(Engine).Assembly.GetTypes().First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        internal static void Schedule(Object owner, float delay, Action action)
        {
            timers.Add(new Timer { owner = owner, at = Time.time + delay, action = action });
        }

        static void RunTimers()
        {
            Timer due;
            while ((due = timers.FirstOrDefault(t => t.at <= Time.time)) != null)
            {
                timers.Remove(due);
                if (due.owner) due.action();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.frame = frameCount;
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.resumeAt = wait != null ? Time.time + wait.seconds : 0;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.endOfFrame == endOfFrame && (endOfFrame || r.frame != frameCount) && r.resumeAt <= Time.time)
                    Step(r);
            }
        }

        static void MouseEvents()
        {
            // The first collider in Physics2D.Colliders() order that contains the point gets
            // OnMouseDown. OnMouseEnter, OnMouseOver and OnMouseExit are never sent here, whereas
            // Unity sends them.
            if (mouseDown && Camera.main != null)
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 0));
                Collider2D hit = Physics2D.Colliders().FirstOrDefault(c => c.Contains(point));
                mouseTarget = hit != null ? hit.gameObject : null;
                if (mouseTarget != null) Send(mouseTarget, "OnMouseDown", null);
            }
            else if (mouseHeld && mouseTarget) Send(mouseTarget, "OnMouseDrag", null);
            if (mouseUp && mouseTarget) Send(mouseTarget, "OnMouseUp", null);
            if (!mouseHeld) mouseTarget = null;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null) return;
            destroys.Add(new Timer { owner = obj, at = Time.time + delay, action = () => DestroyNow(obj) });
        }

        static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed()) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (GameObject part in g.Hierarchy().ToList())
            {
                foreach (MonoBehaviour b in part.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                    Call(b, "OnDestroy", null);
                part.destroyed = true;
                objects.Remove(part);
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        internal static void Keep(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            g.kept = true;
        }

        // Deep clone of the hierarchy: every field copied, references inside the hierarchy pointed at the clones.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObject(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Activated(root);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Every instance field that is not readonly is copied, private and non-serialized ones
        /// included. Unity's Instantiate copies only serialized fields and leaves the others at
        /// their initial values.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!(f.DeclaringType == typeof(MonoBehaviour)) && !f.IsInitOnly)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if ((object)o != null) return map.ContainsKey(o) ? map[o] : o;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
