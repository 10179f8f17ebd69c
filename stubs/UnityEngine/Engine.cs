// Stand-in for the Unity engine's player loop, written from this project's calls; not Unity's code.
// Engine plays Unity's part for host/ and tests/: frames, messages, coroutines, Invoke timers,
// async continuations, scenes, prefabs, trigger spheres and serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags k_Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static int s_Asset;
        internal static Scene s_Active;
        private static int s_Hold;
        private static int s_Frame;
        private static Scene s_Loading;
        private static Scene s_Kept;
        private static readonly List<Scene> s_Scenes = new List<Scene>();
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly List<(int frame, Action complete)> s_Operations = new List<(int, Action)>();
        private static readonly Queue<(SendOrPostCallback callback, object state)> s_Posted = new Queue<(SendOrPostCallback, object)>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Timer> s_Timers = new List<Timer>();
        private static readonly List<GameObject> s_Doomed = new List<GameObject>();
        private static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly SynchronizationContext s_Context = new FrameContext();
        private static Action s_AfterSceneLoad;

        /// <summary>
        /// A new play session: everything from the last one is dropped, the main-thread context is
        /// set and the game's [RuntimeInitializeOnLoadMethod] methods run, the AfterSceneLoad ones
        /// at the first frame, once the first scene is awake.
        /// </summary>
        public static void Start(Assembly game)
        {
            s_Objects.ForEach(go => go._Destroyed = true);
            s_Objects.Clear();
            s_Scenes.Clear();
            s_Builders.Clear();
            s_Operations.Clear();
            s_Posted.Clear();
            s_Coroutines.Clear();
            s_Timers.Clear();
            s_Doomed.Clear();
            s_Touching.Clear();
            InputAction.s_All.Clear();
            s_Active = s_Loading = null;
            s_Kept = new Scene("DontDestroyOnLoad");
            s_Frame = 0;
            Time.time = 0f;
            AudioListener.volume = 1f;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_AfterSceneLoad = null;
            foreach (MethodInfo method in game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                RuntimeInitializeLoadType? loadType = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType;
                if (loadType == RuntimeInitializeLoadType.AfterSceneLoad)
                {
                    s_AfterSceneLoad += () => method.Invoke(null, null);
                }
                else if (loadType.HasValue)
                {
                    method.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// One frame: async operations from earlier frames complete, trigger messages, Start and
        /// Update, coroutines, Invoke timers, then end-of-frame destruction.
        /// </summary>
        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_AfterSceneLoad?.Invoke();
            s_AfterSceneLoad = null;
            s_Frame++;
            Time.time += Time.deltaTime;
            foreach ((int frame, Action complete) operation in s_Operations.Where(op => op.frame < s_Frame).ToArray())
            {
                s_Operations.Remove(operation);
                operation.complete();
            }
            RunPosted();
            Touch();
            foreach (Component component in Components().Where(c => c._Live && c._Started == false))
            {
                component._Started = true;
                Send(component, "Start");
            }
            foreach (Component component in Components())
            {
                if (component._Live && component._Started)
                {
                    Send(component, "Update");
                }
            }
            s_Coroutines.ToList().ForEach(Resume);
            foreach (Timer timer in s_Timers.ToArray())
            {
                timer.time -= Time.deltaTime;
                if (timer.time <= 0f)
                {
                    s_Timers.Remove(timer);
                    if (timer.owner)
                    {
                        Send(timer.owner, timer.method);
                    }
                }
            }
            RunPosted();
            s_Doomed.ToList().ForEach(DestroyNow);
            s_Doomed.Clear();
        }

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / Time.deltaTime); frame > 0; frame--)
            {
                Step();
            }
        }

        /// <summary>
        /// Objects made inside build are assets (prefabs): they run nothing until instantiated.
        /// </summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            s_Asset++;
            try
            {
                return build();
            }
            finally
            {
                s_Asset--;
            }
        }

        /// <summary>
        /// What Addressables loads for a scene key: build makes the scene's objects.
        /// </summary>
        public static void RegisterScene(string key, Action build) => s_Builders[key] = build;

        /// <summary>
        /// Builds a registered scene now; its objects wake once all are made, as in a scene load.
        /// </summary>
        public static Scene OpenScene(string key, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            if (mode == LoadSceneMode.Single)
            {
                s_Scenes.ToList().ForEach(CloseScene);
            }
            Scene scene = new Scene(key);
            s_Scenes.Add(scene);
            s_Active ??= scene;
            s_Loading = scene;
            s_Hold++;
            try
            {
                s_Builders[key]();
            }
            finally
            {
                s_Hold--;
            }
            scene.GetRootGameObjects().ToList().ForEach(Refresh);
            s_Loading = null;
            return scene;
        }

        internal static void CloseScene(Scene scene)
        {
            scene.GetRootGameObjects().ToList().ForEach(DestroyNow);
            s_Scenes.Remove(scene);
            if (s_Active == scene)
            {
                s_Active = s_Scenes.FirstOrDefault();
            }
        }

        internal static void Later(Action complete) => s_Operations.Add((s_Frame, complete));

        internal static void Register(GameObject go)
        {
            if (go._Asset)
            {
                return;
            }
            go._Scene = s_Loading ?? (s_Active ??= Opened(new Scene("Untitled")));
            s_Objects.Add(go);
        }

        private static Scene Opened(Scene scene)
        {
            s_Scenes.Add(scene);
            return scene;
        }

        internal static void KeepAlive(GameObject go) => go.transform.root.gameObject._Scene = s_Kept;

        internal static T Find<T>() where T : Object =>
            s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go._Components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake when an object first becomes active, then OnEnable / OnDisable as a component's
        /// enabled state and its object's activity change, for the whole hierarchy.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (go._Asset || go.Dead || s_Hold > 0)
            {
                return;
            }
            foreach (Component component in go._Components.ToArray())
            {
                if (component._Awoken == false && go.activeInHierarchy)
                {
                    component._Awoken = true;
                    Send(component, "Awake");
                }
                bool live = component._Awoken && go.Dead == false && go.activeInHierarchy && (!(component is Behaviour behaviour) || behaviour.enabled);
                if (live != component._Live)
                {
                    component._Live = live;
                    Send(component, live ? "OnEnable" : "OnDisable");
                }
            }
            go.transform._Children.ToList().ForEach(child => Refresh(child.gameObject));
        }

        /// <summary>
        /// Calls a message by name, private and inherited methods included.
        /// </summary>
        internal static void Send(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (s_Methods.TryGetValue((type, name), out MethodInfo method) == false)
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, k_Members);
                }
                s_Methods[(type, name)] = method;
            }
            // An exception from a message propagates out of Send and so out of Step, ending the
            // frame; Unity logs it and goes on with the other scripts.
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        private static Component[] Components() => s_Objects.SelectMany(go => go._Components).ToArray();

        private static void RunPosted()
        {
            while (s_Posted.Count > 0)
            {
                (SendOrPostCallback callback, object state) = s_Posted.Dequeue();
                callback(state);
            }
        }

        internal static void Destroy(GameObject go)
        {
            if (go && go._Asset == false)
            {
                s_Doomed.Add(go);
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.Dead)
            {
                return;
            }
            GameObject[] tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
            Component[] components = tree.SelectMany(g => g._Components).ToArray();
            foreach (Component component in components.Where(c => c._Live))
            {
                component._Live = false;
                Send(component, "OnDisable");
            }
            foreach (Component component in components.Where(c => c._Awoken))
            {
                Send(component, "OnDestroy");
            }
            foreach (GameObject g in tree)
            {
                g._Destroyed = true;
                s_Objects.Remove(g);
            }
            go.transform.Attach(null);
        }

        /// <summary>
        /// Trigger messages when a trigger collider's sphere starts or stops overlapping another
        /// collider's sphere, sent to both objects' scripts, disabled ones included.
        /// </summary>
        private static void Touch()
        {
            Collider[] colliders = s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go._Components.OfType<Collider>()).ToArray();
            s_Touching.RemoveWhere(pair => colliders.Contains(pair.Item1) == false || colliders.Contains(pair.Item2) == false);
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.isTrigger || b.isTrigger) == false)
                    {
                        continue;
                    }
                    // Every collider is tested as a sphere of its radius around its position, each
                    // frame and with no Rigidbody needed; Unity tests the real collider shapes in
                    // its physics step and needs a Rigidbody on one of the two.
                    bool overlap = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
                    if (overlap == s_Touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (overlap)
                    {
                        s_Touching.Add((a, b));
                    }
                    else
                    {
                        s_Touching.Remove((a, b));
                    }
                    string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
            }
        }

        private static void SendAll(GameObject go, string message, Collider other)
        {
            foreach (MonoBehaviour script in go._Components.OfType<MonoBehaviour>().Where(c => c._Awoken).ToArray())
            {
                Send(script, message, other);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { _Owner = owner, _Routine = routine };
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine coroutine)
        {
            if (coroutine._Routine.MoveNext())
            {
                coroutine._Wait = coroutine._Routine.Current;
                return;
            }
            coroutine._Done = true;
            s_Coroutines.Remove(coroutine);
        }

        /// <summary>
        /// null waits one frame, a CustomYieldInstruction while it keeps waiting, a Coroutine until
        /// it ends. A coroutine stops with its object.
        /// </summary>
        private static void Resume(Coroutine coroutine)
        {
            if (coroutine._Done)
            {
                return;
            }
            if (!coroutine._Owner || coroutine._Owner.gameObject.activeInHierarchy == false)
            {
                coroutine._Done = true;
                s_Coroutines.Remove(coroutine);
                return;
            }
            // Any other yielded value waits one frame, a nested IEnumerator included, which Unity
            // would run as a coroutine and wait for.
            bool waiting = coroutine._Wait is CustomYieldInstruction instruction ? instruction.keepWaiting
                : coroutine._Wait is Coroutine inner && inner._Done == false;
            if (waiting == false)
            {
                Advance(coroutine);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) =>
            s_Timers.Add(new Timer { owner = owner, method = method, time = time });

        /// <summary>
        /// Instantiate: copies the whole hierarchy and its serialized fields, pointing references
        /// inside the copied hierarchy at the copies, then wakes the copy.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            s_Hold++;
            GameObject copy = CopyTree(source, copies);
            copy.transform.Attach(parent);
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component))
            {
                foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
                {
                    field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
                }
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            s_Hold--;
            Refresh(copy);
            return (T)copies[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            // The copy keeps the source's name; Unity's Instantiate adds "(Clone)" to the root
            // copy's name.
            GameObject copy = new GameObject(source.name) { tag = source.tag, _Active = source._Active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source._Components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform._Children)
            {
                CopyTree(child.gameObject, copies).transform.Attach(copy.transform);
            }
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return copies.TryGetValue(obj, out Object copy) ? copy : obj;
                case Array array:
                    Array items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        items.SetValue(CopyValue(array.GetValue(i), copies), i);
                    }
                    return items;
                case IList list when value.GetType().IsGenericType:
                    IList result = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        result.Add(CopyValue(item, copies));
                    }
                    return result;
            }
            // A value of a class not marked [Serializable] passes over as the same reference, so
            // source and copy share it; Unity does not serialize such a field, and the copy keeps
            // what its own construction gave it.
            if (IsSerializableClass(value.GetType()) == false)
            {
                return value;
            }
            // Each value becomes its own instance, also under [SerializeReference], where Unity
            // keeps two references to one object pointing at one instance in the copy.
            object instance = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo field in SerializedFields(value.GetType()))
            {
                field.SetValue(instance, CopyValue(field.GetValue(value), copies));
            }
            return instance;
        }

        /// <summary>
        /// As Unity's serializer does, a serialized field of a [Serializable] class is never null.
        /// </summary>
        internal static void CreateSerializedClasses(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) == null && IsSerializableClass(field.FieldType))
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType, true));
                }
            }
        }

        private static bool IsSerializableClass(Type type) =>
            type.IsClass && type.IsArray == false && type.IsAbstract == false && type != typeof(string)
            && typeof(Object).IsAssignableFrom(type) == false && (type.Attributes & TypeAttributes.Serializable) != 0;

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(k_Members))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField)) || field.IsDefined(typeof(SerializeReference));
                    if (serialized && field.IsInitOnly == false && field.IsNotSerialized == false && typeof(Delegate).IsAssignableFrom(field.FieldType) == false)
                    {
                        yield return field;
                    }
                }
            }
        }

        internal static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, k_Members);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(type.Name, name);
        }

        private sealed class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        /// <summary>
        /// The main-thread context: an await resumes inside the frame loop.
        /// </summary>
        private sealed class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => s_Posted.Enqueue((callback, state));
        }
    }

    public static class Serialized
    {
        /// <summary>
        /// Sets a serialized field as scene data would; a path such as "_Slap.config" reaches into
        /// a [Serializable] class field.
        /// </summary>
        public static T Set<T>(this T target, string path, object value)
        {
            object owner = target;
            string[] names = path.Split('.');
            for (int i = 0; i < names.Length - 1; i++)
            {
                owner = Engine.Field(owner.GetType(), names[i]).GetValue(owner);
            }
            FieldInfo field = Engine.Field(owner.GetType(), names[names.Length - 1]);
            field.SetValue(owner, value);
            return target;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour _Owner;
        internal IEnumerator _Routine;
        internal object _Wait;
        internal bool _Done;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _Predicate;

        public WaitWhile(Func<bool> predicate) => _Predicate = predicate;

        public override bool keepWaiting => _Predicate();
    }
}
