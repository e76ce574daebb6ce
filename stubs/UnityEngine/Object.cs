// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour): written for this project from its scripts' calls, not the engine.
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

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
        public static void Destroy(Object obj) { if (obj is not null) Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // This stub has no root check. Unity applies DontDestroyOnLoad only to root objects
            // and warns otherwise.
            go.keepOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObjectRef = this, name = name };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            // Only turning an object on calls into Engine. Turning it off here just clears
            // activeSelf, whereas Unity also calls OnDisable on its enabled scripts.
            if (!was && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObjectRef = this, name = name };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && !Engine.building) Engine.Awaken(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Engine.Walk(this).SelectMany(g => g.components.OfType<T>()).ToArray();

        // Sends a message to every script on the object, private methods included.
        public void SendMessage(string method)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, method);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localEuler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // Parents only offset their children: rotation and scale are not inherited here.
        public Vector3 position
        {
            get => parentRef is null ? localPosition : parentRef.position + localPosition;
            set => localPosition = parentRef is null ? value : value - parentRef.position;
        }
        public Vector3 localEulerAngles
        {
            get => localEuler;
            set => localEuler = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f));
        }
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

        // Keeps the world position, as the engine does.
        public Transform parent
        {
            get => parentRef;
            set
            {
                Vector3 world = position;
                if (parentRef is null) Engine.roots.Remove(gameObject); else parentRef.children.Remove(this);
                parentRef = value;
                if (value is null) Engine.roots.Add(gameObject); else value.children.Add(this);
                position = world;
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: setting it calls nothing, whereas Unity's enabled property runs
        /// OnEnable or OnDisable when the value changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time));

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
    }

    public class YieldInstruction { }
}
