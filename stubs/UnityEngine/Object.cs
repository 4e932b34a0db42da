// Stand-in for the Unity engine, not Unity's code: objects, components and behaviours, as far as
// the game's scripts use them. Host.cs runs the frames.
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

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // Copies a GameObject with its components and their field values; the copy is active.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and without its children; Unity copies any
            // Object, a GameObject with its whole hierarchy, and keeps the copy of an inactive
            // original inactive.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.position = position;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
                copy.Attach((Component)component.MemberwiseClone());
            copy.Send("Awake");
            return copy as T;
        }

        // The object goes at the end of the frame, or t seconds later.
        public static void Destroy(Object obj, float t = 0f)
        {
            Host.doomed.Add((obj, Time.now + t));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so FindObjectsOfType<GameObject> is empty here, where
            // Unity lists the active GameObjects.
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // The routine runs to its first yield at once; Host.Step resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Advance(this, routine);
        }

        // Calls a message such as Update by its name, private methods too, as Unity does.
        internal void Call(string message, object argument = null)
        {
            if (!this || !enabled || !gameObject.activeInHierarchy)
                return;
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
                messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Any string can be set here; Unity throws when a tag not defined in the project is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            all.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Only Awake is sent on adding; Unity also sends OnEnable, and Start before the first
        /// Update, which this stub never sends.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                behaviour.Call("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void Send(string message, object argument = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(message, argument);
        }

        internal override void Kill()
        {
            base.Kill();
            all.Remove(this);
            components.ForEach(c => c.Kill());
            foreach (GameObject child in all.Where(g => ReferenceEquals(g.transform.parent, transform)).ToList())
                child.Kill();
        }
    }

    // Positions only: there is no rotation or scale.
    public class Transform : Component
    {
        public Vector3 localPosition;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            this.parent = parent;
            position = world;
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }
}
