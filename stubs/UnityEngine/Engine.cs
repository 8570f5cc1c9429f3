// Stand-in for the engine: its host-facing side. The host (example/) registers the scenes and
// prefabs here, runs the frames and feeds the input; the engine's classes call in to defer Awake,
// run Start, Update, FixedUpdate, coroutines, invokes and destroys, load scenes and copy prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float time;
        }

        /// <summary>Simulated seconds per frame; also the fixed step.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Where scene changes, log lines and ads are printed.</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>Script execution order: lower runs Awake first; scripts not listed have 0.</summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static bool buildingPrefab;
        internal static int frame;
        internal static string sceneToLoad;

        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int building;

        /// <summary>Drops every object, scene, prefab and pending call: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToList())
                DestroyNow(go);
            sceneObjects.Clear();
            coroutines.Clear();
            invokes.Clear();
            assets.Clear();
            destroys.Clear();
            pendingAwake.Clear();
            scenes.Clear();
            frame = 0;
            sceneToLoad = null;
            ActiveScene = null;
            QuitRequested = false;
            Input.Clear();
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Builds a prefab as an asset (not in the scene, never awake) under a Resources path.</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            buildingPrefab = true;
            try
            {
                GameObject prefab = build();
                assets[path] = prefab;
                return prefab;
            }
            finally
            {
                buildingPrefab = false;
            }
        }

        /// <summary>Destroys every scene object not kept on load and runs the scene's builder.</summary>
        public static void LoadScene(string name)
        {
            sceneToLoad = null;
            foreach (GameObject go in sceneObjects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
                DestroyNow(go);
            ActiveScene = name;
            Out.WriteLine("[scene] " + name);
            Build(scenes[name]);
            StartPass();
        }

        /// <summary>The active scene's root objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            return sceneObjects.Where(o => !o.destroyed && o.transform.parent == null).ToList();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        /// <summary>One frame: Start, FixedUpdate, Update, invokes, coroutines, then the end of the frame.</summary>
        public static void Step()
        {
            frame++;
            StartPass();
            // Each frame here runs FixedUpdate exactly once, with the fixed step equal to the
            // frame time, and never calls LateUpdate, unlike Unity, which runs FixedUpdate zero or
            // more times per frame and LateUpdate after Update.
            foreach (MonoBehaviour behaviour in Running())
                Call(behaviour, "FixedUpdate");
            foreach (MonoBehaviour behaviour in Running())
                Call(behaviour, "Update");
            foreach (PendingInvoke invoke in invokes.Where(i => Time.time + 1e-4f >= i.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner != null)
                    Try(() => invoke.method.Invoke(invoke.owner, null));
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(coroutine);
                else if (frame >= coroutine.resumeFrame && Time.time + 1e-4f >= coroutine.resumeTime)
                    Advance(coroutine);
            }
            foreach (var pending in destroys.Where(d => Time.time + 1e-4f >= d.Value).ToList())
            {
                destroys.Remove(pending);
                DestroyNow(pending.Key);
            }
            if (sceneToLoad != null)
                LoadScene(sceneToLoad);
            StartPass();
            Input.Clear();
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            Build(() =>
            {
                GameObject copy = Clone(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            });
            return (Object)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                map[component] = clone;
                copy.Attach(clone);
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Copies what the engine would serialize: the fields of the engine's own components (not the
        /// read-only ones), the public fields of scripts. References into the copied hierarchy point
        /// into the copy.
        /// </summary>
        private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || !(engineType || field.IsPublic))
                        continue;
                    // Values other than Objects, Object arrays and UnityEvents are copied as
                    // references, so a public List is shared by the original and the copy, unlike
                    // Unity, which serializes it into a separate list; private fields marked
                    // SerializeField are skipped here, though Unity copies them.
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
            if (source is Behaviour behaviour)
                ((Behaviour)target).enabled = behaviour.enabled;
        }

        internal static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Events.UnityEvent unityEvent)
                return unityEvent.CopyPersistent(map);
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy[i] = (Object)Remap(copy[i], map);
                return copy;
            }
            return value;
        }

        private static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                List<MonoBehaviour> created = pendingAwake.ToList();
                pendingAwake.Clear();
                AwakeInOrder(created);
            }
        }

        internal static void Created(MonoBehaviour behaviour)
        {
            if (building > 0)
                pendingAwake.Add(behaviour);
            else
                AwakeInOrder(new[] { behaviour });
        }

        internal static void AwakeActivated(GameObject go)
        {
            if (building == 0 && !go.isAsset)
                AwakeInOrder(go.GetComponentsInChildren<MonoBehaviour>(false));
        }

        private static void AwakeInOrder(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour behaviour in behaviours.OrderBy(b => ExecutionOrder.TryGetValue(b.GetType(), out int order) ? order : 0).ToList())
            {
                if (behaviour.awoken || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                    continue;
                behaviour.awoken = true;
                // This pass sends Awake alone, whereas Unity sends OnEnable right after each
                // enabled script's Awake.
                Call(behaviour, "Awake");
            }
        }

        private static void StartPass()
        {
            foreach (MonoBehaviour behaviour in Running(false))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        private static List<MonoBehaviour> Running(bool started = true)
        {
            return sceneObjects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.awoken && b.started == started).ToList();
        }

        internal static void Advance(Coroutine coroutine)
        {
            bool running = false;
            Try(() => running = coroutine.routine.MoveNext());
            if (!running)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds resumes the next frame here, unlike
            // Unity, which waits for a yielded WWW to finish or a yielded Coroutine to end.
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            // This method sends no OnDisable or OnDestroy message, unlike Unity, which sends them
            // to the scripts of a destroyed object that had been awake.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                go.transform.SetParentSilently(null);
                foreach (Component component in go.components)
                    component.destroyed = true;
                sceneObjects.Remove(go);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>A parameterless instance method of the type or its bases, public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            return method;
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method != null && !behaviour.destroyed)
                Try(() => method.Invoke(behaviour, null));
        }

        /// <summary>Runs script code; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Out.WriteLine("[exception] " + inner);
            }
        }
    }
}
