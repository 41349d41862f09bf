// Stand-in for the Unity engine (not Unity itself): objects, components, the transform tree and
// Instantiate, kept as small as the scripts in src/ need. Host.cs beside it runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Any Object other than a GameObject or Component, such as a Material, is marked destroyed at
    /// once in this stub. Unity instead delays every Destroy until after the current Update loop.
    /// </summary>
    public class Object
    {
        internal bool Destroyed;
        string ObjectName;

        public virtual string name { get { return ObjectName; } set { ObjectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && Destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Takes effect at the end of the frame, with the object's children.</summary>
        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.Destroyed)
            {
                return;
            }
            if (obj is GameObject || obj is Component)
            {
                Host.PendingDestroy.Add(obj);
            }
            else
            {
                obj.Destroyed = true;
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Host.DestroyNow(obj);
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject original is cloned here. A Component original leaves source null,
            // and this line then throws. Unity instead clones that component's GameObject and
            // returns the matching component on the copy.
            GameObject source = original as GameObject;
            return (T)(Object)Host.Clone(source, parent, source.transform.localPosition, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored in this stub, and the same holds for the overload
            // below. Unity gives the clone that rotation.
            return (T)(Object)Host.Clone(original as GameObject, null, position, true);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)(Object)Host.Clone(original as GameObject, parent, position, true);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool IsPrefab;
        internal readonly RectTransform Rect;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform in this stub, while a new GameObject in Unity
            // has a plain Transform.
            Rect = new RectTransform();
            Rect.Owner = this;
            Components.Add(Rect);
            Host.AllObjects.Add(this);
        }

        public Transform transform { get { return Rect; } }
        public bool activeSelf { get { return ActiveSelf; } }
        public bool activeInHierarchy { get { return ActiveSelf && (Rect.ParentT == null || Rect.ParentT.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }
        internal bool InScene { get { return !Destroyed && !Rect.Root.gameObject.IsPrefab; } }
        internal bool Live { get { return InScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value)
            {
                return;
            }
            Host.ChangeTree(this, () => ActiveSelf = value);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(c => !c.Destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>() { return Components.Where(c => !c.Destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in Rect.Tree())
            {
                if (g.activeInHierarchy && g.GetComponent(typeof(T)) != null)
                {
                    return (T)(object)g.GetComponent(typeof(T));
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Host.NewComponent(type, this);
            Host.ChangeTree(this, () => Components.Add(c));
            return c;
        }

        public static GameObject Find(string name)
        {
            return Host.Scene().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.Scene().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.Scene().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject { get { return Owner; } }
        public Transform transform { get { return Owner.transform; } }
        public string tag { get { return Owner.tag; } set { Owner.tag = value; } }
        public override string name { get { return Owner.name; } set { Owner.name = value; } }

        public T GetComponent<T>() { return Owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return Owner.GetComponent(type); }
        public T[] GetComponents<T>() { return Owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return Owner.GetComponentInChildren<T>(); }
        public bool CompareTag(string t) { return Owner.tag == t; }
    }

    public class Behaviour : Component
    {
        bool Enabled = true;
        internal bool Awoken;
        internal bool Started;

        public bool enabled
        {
            get { return Enabled; }
            set
            {
                if (Enabled == value)
                {
                    return;
                }
                Enabled = value;
                if (Owner != null && Owner.Live && Awoken)
                {
                    Host.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (Owner == null || !Owner.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.StartRoutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Host.Routines.Where(r => r.Owner == this && r.Stack.Contains(routine)))
            {
                c.Stopped = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.Routines.Where(r => r.Owner == this))
            {
                c.Stopped = true;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform ParentT;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// rotation is a plain field here. It is not combined with the parent's rotation, and
        /// position, lossyScale and GetWorldCorners never apply it. Unity rotates child positions
        /// and corners by their parents' rotations.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        internal Transform Root { get { return ParentT == null ? this : ParentT.Root; } }

        internal IEnumerable<GameObject> Tree()
        {
            yield return gameObject;
            foreach (Transform child in Children.ToList())
            {
                foreach (GameObject g in child.Tree())
                {
                    yield return g;
                }
            }
        }

        public Transform parent
        {
            get { return ParentT; }
            set { SetParent(value, true); }
        }

        public Vector3 lossyScale
        {
            get { return ParentT == null ? localScale : Vector3.Scale(ParentT.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return ParentT == null ? localPosition : ParentT.position + Vector3.Scale(ParentT.lossyScale, localPosition); }
            set { localPosition = ParentT == null ? value : Unscale(value - ParentT.position, ParentT.lossyScale, localPosition); }
        }

        /// <summary>A zero scale on an axis keeps that axis's local value, as no world value maps back.</summary>
        static Vector3 Unscale(Vector3 v, Vector3 s, Vector3 keep)
        {
            return new Vector3(s.x == 0 ? keep.x : v.x / s.x, s.y == 0 ? keep.y : v.y / s.y, s.z == 0 ? keep.z : v.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            Host.ChangeTree(gameObject, () =>
            {
                if (ParentT != null)
                {
                    ParentT.Children.Remove(this);
                }
                ParentT = p;
                if (p != null)
                {
                    p.Children.Add(this);
                }
            });
            if (worldPositionStays)
            {
                position = world;
                localScale = ParentT == null ? scale : Unscale(scale, ParentT.lossyScale, localScale);
            }
        }

        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index) { return Children[index]; }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.Children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// rect here comes from sizeDelta and pivot alone. In Unity it also depends on the anchors,
        /// and it matches this only when the anchors meet in one point.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        /// <summary>Bottom left, top left, top right, bottom right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector3 s = lossyScale;
            corners[0] = position + Vector3.Scale(s, new Vector3(r.xMin, r.yMin, 0));
            corners[1] = position + Vector3.Scale(s, new Vector3(r.xMin, r.yMax, 0));
            corners[2] = position + Vector3.Scale(s, new Vector3(r.xMax, r.yMax, 0));
            corners[3] = position + Vector3.Scale(s, new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
