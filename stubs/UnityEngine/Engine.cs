// Stand-in for Unity's engine: the player loop (life cycle, coroutines, invokes, destroys, scene loads) and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        public static bool QuitRequested;

        static string playerPrefsFile;
        public static string PlayerPrefsFile
        {
            get { return playerPrefsFile; }
            set { playerPrefsFile = value; PlayerPrefs.Drop(); }
        }

        /// <summary>
        /// Every Frame advances time by exactly this step times timeScale, so 60 frames make one
        /// scaled second, unlike Unity, where the frame time is measured.
        /// </summary>
        internal const float FrameSeconds = 1f / 60f;
        internal static double time;
        internal static double levelLoadTime;
        internal static float timeScale = 1f;
        internal static int frameCount;

        internal static int buildingPrefab;
        internal static int suspendAwake;
        static int builderDepth;
        static List<Component> builtComponents = new List<Component>();

        static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Object> assets = new List<Object>();
        static string pendingScene;
        static bool inFrame;
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        // ---- host API ----

        public static void Reset()
        {
            foreach (GameObject go in live.ToArray()) DestroyNow(go);
            foreach (Object asset in assets) asset.destroyed = true;
            assets.Clear();
            live.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            builtComponents.Clear();
            pendingScene = null;
            inFrame = false;
            builderDepth = 0;
            buildingPrefab = 0;
            suspendAwake = 0;
            time = 0;
            levelLoadTime = 0;
            timeScale = 1f;
            frameCount = 0;
            Application.loadedLevelName = "";
            Input.Clear();
            QuitRequested = false;
            PlayerPrefs.Drop();
            Resources.Clear();
            Random.InitState(Random.DefaultSeed);
            AndroidJavaObject.ResetPhone();
        }

        public static void LoadScene(string name)
        {
            FlushDestroys();
            LoadSceneNow(name);
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                FrameBody();
            }
            finally
            {
                inFrame = false;
            }
            time += FrameSeconds * timeScale;
            frameCount++;
        }

        static void FrameBody()
        {
            Input.BeginFrame();
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!Runnable(mb) || mb.started) continue;
                mb.started = true;
                CallLife(mb, "Start");
            }
            foreach (MonoBehaviour mb in snapshot)
                if (mb.started && Runnable(mb)) CallLife(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && !Object.Alive(co.owner)) co.done = true;
                if (!co.done && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (PendingInvoke inv in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                invokes.Remove(inv);
                if (!Object.Alive(inv.owner)) continue;
                MethodInfo m = FindMethods(inv.owner.GetType(), inv.method, 0).FirstOrDefault();
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else SafeInvoke(m, inv.owner, new object[0]);
            }
            FlushDestroys();
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        // A finger (the mouse) pressed at one point, moved over half a second to another, held there
        // a moment, then released.
        public static void Drag(Vector3 from, Vector3 to)
        {
            for (int i = 0; i <= 30; i++)
            {
                Input.Mouse(new Vector3(Mathf.Lerp(from.x, to.x, i / 30f), Mathf.Lerp(from.y, to.y, i / 30f), 0f), true);
                Frame();
            }
            Run(0.5f);
            Input.Mouse(to, false);
            Frame();
        }

        // "NAME#N" is the N-th object of that name (from 0, in creation order), for names that clones share.
        public static GameObject FindAny(string name)
        {
            int n, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
            else n = 0;
            foreach (GameObject go in live)
                if (!go.hidden && !go.destroyed && go.name == name && n-- == 0) return go;
            return null;
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return live.Where(g => !g.hidden && !g.destroyed).ToList(); }
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            if (!go.inert) live.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            return live;
        }

        internal static void ComponentsCreated(List<Component> created)
        {
            if (builderDepth > 0)
            {
                builtComponents.AddRange(created);
                return;
            }
            List<MonoBehaviour> ready = new List<MonoBehaviour>();
            foreach (Component c in created)
            {
                if (c.destroyed || (object)c.owner == null || c.owner.inert) continue;
                FillPlaceholders(c);
            }
            foreach (Component c in created)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed || mb.owner.inert || mb.lifeReady) continue;
                mb.lifeReady = true;
                behaviours.Add(mb);
                ready.Add(mb);
            }
            foreach (MonoBehaviour mb in ready)
                if (!mb.awoken && !mb.destroyed && mb.owner.activeInHierarchy) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            CallLife(mb, "Awake");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            if (nowActive)
            {
                foreach (GameObject g in tree)
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null && mb.lifeReady && !mb.awoken && !mb.destroyed) Awake(mb);
                    }
                }
            }
            else
            {
                HashSet<GameObject> off = new HashSet<GameObject>(tree);
                foreach (Coroutine co in coroutines)
                    if ((object)co.owner.owner != null && off.Contains(co.owner.owner)) co.done = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
        }

        // Blank stand-ins for the engine-typed public fields a scene would have wired.
        static void FillPlaceholders(Component c)
        {
            if (c.GetType().Assembly == engineAssembly) return;
            // Unlike Unity, where an unassigned field stays null, a public field of a concrete
            // engine type that is still null gets a blank hidden object or asset named after the
            // field.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type ft = f.FieldType;
                if (ft.IsArray || ft.Assembly != engineAssembly || !typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract) continue;
                if (ft == typeof(Object) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
                if (f.GetValue(c) != null) continue;
                try
                {
                    f.SetValue(c, Blank(ft, f.Name, c.owner));
                }
                catch (MissingMethodException)
                {
                }
            }
        }

        internal static Object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.hidden = true;
                go.hiddenOwner = owner;
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.transform;
                return go.AddComponent(type);
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            assets.Add(o);
            return o;
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!Object.Alive(obj) || obj.destroyPending) return;
            obj.destroyPending = true;
            pendingDestroys.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object[] batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        /// <summary>
        /// No OnDestroy or OnDisable is called on the removed components, unlike Unity; they are
        /// only flagged destroyed.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                Transform parent = go.transform.parentTransform;
                if ((object)parent != null) parent.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                live.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if ((object)comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    comp.destroyPending = false;
                    return;
                }
                comp.destroyed = true;
                if ((object)comp.owner != null) comp.owner.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        // ---- scenes ----

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        static void LoadSceneNow(string name)
        {
            Action builder;
            if (name == null || !SceneBuilders.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in live.ToArray())
                if (!go.destroyed && !Kept(go, 0)) DestroyNow(go);
            invokes.RemoveAll(i => !Object.Alive(i.owner));
            coroutines.RemoveAll(c => !Object.Alive(c.owner));
            behaviours.RemoveAll(b => b.destroyed);
            Application.loadedLevelName = name;
            levelLoadTime = time;
            RunBuilder(builder);
        }

        static bool Kept(GameObject go, int depth)
        {
            if (go.Root().keepOnLoad) return true;
            return go.hidden && depth < 32 && Object.Alive(go.hiddenOwner) && Kept(go.hiddenOwner, depth + 1);
        }

        static void RunBuilder(Action builder)
        {
            builderDepth++;
            try
            {
                builder();
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            finally
            {
                builderDepth--;
            }
            if (builderDepth == 0)
            {
                List<Component> built = builtComponents;
                builtComponents = new List<Component>();
                ComponentsCreated(built);
            }
        }

        internal static GameObject BuildPrefab(Func<GameObject> builder)
        {
            buildingPrefab++;
            try
            {
                return builder();
            }
            finally
            {
                buildingPrefab--;
            }
        }

        // ---- scripts ----

        static bool Runnable(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && Object.Alive(mb.owner) && mb.owner.activeInHierarchy;
        }

        /// <summary>
        /// FrameBody and ComponentsCreated use this only for Awake, Start and Update, whereas Unity
        /// also calls OnEnable, LateUpdate, OnDestroy and other messages that this loop does not
        /// call.
        /// </summary>
        static void CallLife(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethods(mb.GetType(), name, 0).FirstOrDefault();
            if (m == null) return;
            IEnumerator routine = SafeInvoke(m, mb, new object[0]) as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        internal static MethodInfo[] FindMethods(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + parameterCount;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount) list.Add(m);
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        internal static object SafeInvoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                LogException(ex.InnerException ?? ex);
                return null;
            }
        }

        internal static void LogException(Exception ex)
        {
            Console.WriteLine(ex.GetType().Name + ": " + ex.Message);
            if (ex.StackTrace == null) return;
            foreach (string line in ex.StackTrace.Split('\n'))
            {
                if (line.Contains("InvokeStub_") || line.Contains("System.Reflection.")) break;
                Console.WriteLine(line.TrimEnd('\r'));
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            PendingInvoke inv = new PendingInvoke();
            inv.owner = owner;
            inv.method = method;
            inv.due = time + delay;
            invokes.Add(inv);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            if (routine == null)
            {
                co.done = true;
                Debug.LogError("StartCoroutine: the routine is null");
                return co;
            }
            if (!Object.Alive(owner) || !Object.Alive(owner.owner) || !owner.owner.activeInHierarchy)
            {
                co.done = true;
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor != null) return co.waitFor.done;
            return frameCount >= co.resumeFrame && time + 1e-6 >= co.resumeTime;
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                LogException(ex);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            object yielded = co.routine.Current;
            co.resumeFrame = inFrame ? frameCount + 1 : frameCount;
            co.resumeTime = 0;
            if (yielded is WaitForSeconds) co.resumeTime = time + ((WaitForSeconds)yielded).seconds;
            else if (yielded is Coroutine) co.waitFor = (Coroutine)yielded;
            else if (yielded is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)yielded);
        }
    }
}
