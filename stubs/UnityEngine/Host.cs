// Stand-in for the Unity engine's player loop (not Unity itself). It sends Awake, OnEnable, Start,
// Update, LateUpdate and OnDisable, runs coroutines, destroys objects at the end of the frame and
// logs a script's exception as Unity does. The calls marked "host" are the host's side: the example
// and the tests use them to step frames, press keys, make prefabs and hand assets over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Stopped;
        internal bool Done;
        internal object Wait;
        internal int WaitFrame;
        internal double ResumeAt;
    }

    public static class Host
    {
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> Messages = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        internal static double Now;
        internal static int Frame;

        /// <summary>host: every message Debug wrote, and the exceptions that scripts threw.</summary>
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>host: empties the scene, the clock, the input and the logs, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject g in AllObjects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(g);
            }
            AllObjects.Clear();
            PendingDestroy.Clear();
            Routines.Clear();
            Assets.Clear();
            Logs.Clear();
            Exceptions.Clear();
            Now = 0;
            Frame = 0;
            Time.deltaTime = 0;
            Time.time = 0;
            Input.Clear();
            Random.InitState(1);
            Cursor.visible = true;
            Application.IsQuit = false;
            SceneManagement.SceneManager.Active = new SceneManagement.Scene { name = "" };
        }

        /// <summary>host: a GameObject kept out of the scene, to be used as a prefab.</summary>
        public static GameObject MakePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.IsPrefab = true;
            return prefab;
        }

        /// <summary>host: what Resources.Load(path) hands back.</summary>
        public static void AddAsset(string path, Object asset) { Assets[path] = asset; }

        /// <summary>host: one frame: Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Frame++;
            Now += deltaTime;
            // deltaTime comes from the host's argument, not a clock, so every frame can have the
            // same length; Unity measures it from real time, scaled and capped.
            Time.deltaTime = deltaTime;
            Time.time = (float)Now;
            Input.BeginFrame();
            List<Behaviour> started;
            while ((started = Behaviours().Where(b => b.enabled && !b.Started).ToList()).Count > 0)
            {
                foreach (Behaviour b in started)
                {
                    b.Started = true;
                    Send(b, "Start");
                }
            }
            // No FixedUpdate is sent anywhere in this frame, whereas Unity sends it on its fixed
            // time step.
            foreach (Behaviour b in Behaviours().Where(b => b.Started).ToList())
            {
                if (b.enabled && b.gameObject.Live && !b.Destroyed)
                {
                    Send(b, "Update");
                }
            }
            Resume(r => !(r.Wait is WaitForEndOfFrame) && (r.Wait is WaitForSeconds ? Now >= r.ResumeAt - 1e-6 : Frame > r.WaitFrame));
            foreach (Behaviour b in Behaviours().Where(b => b.Started).ToList())
            {
                if (b.enabled && b.gameObject.Live && !b.Destroyed)
                {
                    Send(b, "LateUpdate");
                }
            }
            Resume(r => r.Wait is WaitForEndOfFrame);
            while (PendingDestroy.Count > 0)
            {
                Object o = PendingDestroy[0];
                PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        /// <summary>host: steps frames until the given seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double end = Now + seconds - 1e-6; Now < end;)
            {
                Step(deltaTime);
            }
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return AllObjects.Where(g => g.Live).SelectMany(g => g.Components.OfType<Behaviour>()).ToList();
        }

        internal static IEnumerable<GameObject> Scene()
        {
            if (Constructing)
            {
                throw new InvalidOperationException("Find is not allowed to be called from a MonoBehaviour constructor (or instance field initializer), call it in Awake or Start instead.");
            }
            return AllObjects.Where(g => g.Live);
        }

        static bool Constructing;

        /// <summary>As in Unity, a script's constructor and field initialisers may not look up the scene.</summary>
        static Component Construct(Type type)
        {
            Constructing = true;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Constructing = false;
            }
        }

        /// <summary>Calls a message method, public or not, and logs what it throws.</summary>
        internal static void Send(Component c, string message)
        {
            string key = c.GetType().FullName + "." + message;
            if (!Messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                Messages[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(c, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    // Any message that returns an IEnumerator runs as a coroutine here; Unity does
                    // this for Start but reports an error for Awake or Update written as a
                    // coroutine.
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Runs a change to a part of the tree, then sends Awake and OnEnable to what it brought to
        /// life and OnDisable to what it put out, stopping the coroutines there.
        /// </summary>
        internal static void ChangeTree(GameObject top, Action change)
        {
            List<GameObject> tree = top.transform.Tree().ToList();
            Dictionary<Behaviour, bool> before = tree.SelectMany(g => g.Components.OfType<Behaviour>()).ToDictionary(b => b, b => b.gameObject.Live);
            change();
            foreach (GameObject g in tree)
            {
                foreach (Behaviour b in g.Components.OfType<Behaviour>().ToList())
                {
                    bool was = before.TryGetValue(b, out bool w) && w;
                    if (!was && g.Live && !b.Destroyed)
                    {
                        if (!b.Awoken)
                        {
                            b.Awoken = true;
                            Send(b, "Awake");
                        }
                        if (b.enabled && g.Live)
                        {
                            Send(b, "OnEnable");
                        }
                    }
                    else if (was && !g.Live)
                    {
                        if (b.enabled)
                        {
                            Send(b, "OnDisable");
                        }
                        StopRoutines(b);
                    }
                }
            }
        }

        static void StopRoutines(Behaviour b)
        {
            foreach (Coroutine r in Routines.Where(r => r.Owner == b))
            {
                r.Stopped = true;
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.Destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                List<GameObject> tree = g.transform.Tree().ToList();
                ChangeTree(g, () => tree.ForEach(x => x.Destroyed = true));
                foreach (GameObject x in tree)
                {
                    x.Components.OfType<Behaviour>().Where(b => b.Awoken).ToList().ForEach(b => Send(b, "OnDestroy"));
                    x.Components.ForEach(c => c.Destroyed = true);
                    AllObjects.Remove(x);
                }
                if (g.transform.ParentT != null)
                {
                    g.transform.ParentT.Children.Remove(g.transform);
                }
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && c.gameObject.Live && b.enabled)
                {
                    Send(b, "OnDisable");
                    StopRoutines(b);
                }
                if (c is Behaviour d && d.Awoken)
                {
                    Send(d, "OnDestroy");
                }
                c.Destroyed = true;
                c.gameObject.Components.Remove(c);
            }
            else
            {
                o.Destroyed = true;
            }
        }

        internal static Component NewComponent(Type type, GameObject owner)
        {
            Component c = Construct(type);
            c.Owner = owner;
            if (!IsEngineType(type))
            {
                foreach (FieldInfo f in SerializedFields(type).Where(f => f.GetValue(c) == null))
                {
                    // As Unity's serializer does, a saved field of these kinds is never null.
                    if (f.FieldType == typeof(string))
                    {
                        f.SetValue(c, string.Empty);
                    }
                    else if (f.FieldType.IsArray)
                    {
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) || f.FieldType == typeof(AnimationCurve))
                    {
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            return c;
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Host).Assembly && t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsEngineType(type) || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// Instantiate: clones the hierarchy with its components and their saved fields, pointing
        /// references inside the original at the clone.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3 position, bool worldPosition)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                {
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            // The clone comes to life in one go, once it is whole and in place.
            copy.ActiveSelf = false;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (worldPosition)
            {
                copy.transform.position = position;
            }
            else
            {
                copy.transform.localPosition = position;
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.ActiveSelf = source.ActiveSelf;
            RectTransform from = source.Rect, to = copy.Rect;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.rotation = from.rotation;
            to.sizeDelta = from.sizeDelta;
            to.pivot = from.pivot;
            foreach (Component c in source.Components.Where(c => !(c is Transform) && !c.Destroyed))
            {
                Component n = Construct(c.GetType());
                n.Owner = copy;
                if (c is Behaviour b)
                {
                    ((Behaviour)n).enabled = b.enabled;
                }
                copy.Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.ParentT = copy.transform;
                copy.transform.Children.Add(childCopy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other value is shared, so an instance of a serializable class such as an
            // AnimationCurve is the same object in clone and original; Unity's Instantiate gives
            // the clone its own copy.
            return value;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            Routines.Add(c);
            Advance(c);
            return c;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in Routines.Where(r => !r.Stopped && !r.Done && ready(r)).ToList())
            {
                if (!c.Stopped && !c.Done)
                {
                    Advance(c);
                }
            }
            Routines.RemoveAll(r => r.Stopped || r.Done);
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (c.Stopped)
                {
                    return;
                }
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0)
                    {
                        c.Done = true;
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                // Any other yielded value, whether null or a Coroutine, resumes on the next frame;
                // Unity resumes a coroutine that yielded a Coroutine only once that one has ended.
                c.Wait = top.Current;
                c.WaitFrame = Frame;
                if (top.Current is WaitForSeconds w)
                {
                    c.ResumeAt = Now + w.Seconds;
                }
                return;
            }
        }
    }
}
