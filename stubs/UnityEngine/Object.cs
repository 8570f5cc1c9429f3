// Stand-in for the engine (UnityEngine): objects, game objects, components and behaviours.
// Only the members that the game's scripts call, plus what Engine.cs needs to run them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Gives only the name; Unity's ToString adds the type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Engine.Instantiate(original);
            // The rotation argument is ignored, as transforms hold none here; Unity applies it to
            // the copy.
            Transform t = copy is GameObject go ? go.transform : ((Component)copy).transform;
            t.position = position;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
                Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of a child object as kept; Unity keeps only root objects this way and
            // warns when given a child.
            if (go != null)
                go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool keptOnLoad;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingPrefab;
            tag = "Untagged";
            AddComponent<Transform>();
            if (!isAsset)
                Engine.sceneObjects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Deactivating only clears the flag: no OnDisable runs, unlike Unity.
            active = value;
            if (value && activeInHierarchy)
                Engine.AwakeActivated(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && !isAsset)
                Engine.Created(behaviour);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>Finds an active scene object by name.</summary>
        public static GameObject Find(string name)
        {
            // Matches the name only; Unity also accepts a path with slashes.
            return Engine.sceneObjects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it calls no OnEnable or OnDisable, as Unity does.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object; Unity refuses then and logs an error.
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            Engine.Advance(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Calls a parameterless method by name after the delay; any other name logs an error and
        /// does nothing, as the engine does.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError(string.Format("Trying to Invoke method: {0}.{1} couldn't be called.", GetType().Name, methodName));
                return;
            }
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = method, time = Time.time + time });
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return children.Count; } }
        public Transform root { get { return parent == null ? this : parent.root; } }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        /// <summary>World position from the parent chain (no rotation).</summary>
        public Vector3 position
        {
            // Rotation plays no part, unlike Unity, where the parent's rotation turns the local
            // offset.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Divide(value - parent.position, parent.lossyScale); }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            // Only the inverse scale; Unity's matrix also holds the inverse rotation and
            // translation.
            get { return new Matrix4x4(Vector3.Divide(Vector3.one, lossyScale)); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            SetParentSilently(newParent);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = newParent == null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
            }
            if (gameObject.activeInHierarchy)
                Engine.AwakeActivated(gameObject);
        }

        internal void SetParentSilently(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            // Does nothing for a root object, which Unity would move last among the scene's roots.
            if (parent == null)
                return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }
    }
}
