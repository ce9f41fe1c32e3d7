/*
 * Stands in for the Unity engine (a plain stand-in, not a rebuild): objects, game objects,
 * components, transforms and behaviours. Engine runs their messages frame by frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation is dropped, and only a prefab made by Engine.Prefab can be cloned,
            // since its build is run; Unity copies any object.
            return Engine.Instantiate(original, position);
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
        /// <summary>
        /// Takes only a GameObject; Unity also accepts a component and keeps that component's
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { Engine.kept.Add((GameObject)target); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        /// <summary>A new object joins the loaded scene.</summary>
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public bool active { get { return activeSelf; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            // OnEnable and OnDisable, which Unity sends on SetActive, are never sent here;
            // activating only wakes behaviours not yet awoken.
            activeSelf = value;
            Engine.Wake();
        }
        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.Added(b);
            }
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    /// <summary>Position only: a child's position follows its parent's.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Vector3 position
        {
            // The parent's localScale does not scale the offset here, as it does in Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal int born;

        public void Invoke(string methodName, float time) { Engine.Schedule(this, time, -1, methodName, null); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(this, time, repeatRate, methodName, null);
        }
        /// <summary>Runs to the first yield at once, then on: null waits a frame, WaitForSeconds its time.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
