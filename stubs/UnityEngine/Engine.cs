// Stand-in for the Unity engine: objects, components and the player loop (Awake, OnEnable, OnDisable, Start, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, copies);
            foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object reference && copies.ContainsKey(reference))
                        {
                            field.SetValue(component, copies[reference]);
                        }
                        else if (value is UnityEvent unityEvent)
                        {
                            field.SetValue(component, unityEvent.Copy());
                        }
                    }
                }
            }
            copy.transform.Attach(parent);
            if (copy.activeInHierarchy)
            {
                copy.Notify(true);
            }
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                // Copies every field shallowly, so lists and other non-Object references end up
                // shared by the original and the copy, unlike Unity, whose serialized copy gives
                // the copy its own.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copies).transform.Attach(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Acts at once, takes only a GameObject (a Component fails the cast) and calls no
        /// OnDestroy, unlike Unity, which also destroys components and does so after the current
        /// update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            if (gameObject.activeInHierarchy)
            {
                gameObject.Notify(false);
            }
            gameObject.transform.Attach(null);
            gameObject.MarkDestroyed();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy)
            {
                component.Enable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Searches inactive children too, unlike Unity's default, which skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Notify(value);
            }
        }

        internal void Notify(bool enabled)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (enabled)
                {
                    behaviour.Enable();
                }
                else
                {
                    behaviour.Call("OnDisable");
                }
            }
            foreach (Transform child in transform.children.ToList().Where(c => c.gameObject.activeSelf))
            {
                child.gameObject.Notify(enabled);
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            all.Remove(this);
            transform.children.ForEach(c => c.gameObject.MarkDestroyed());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void SetParent(Transform newParent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Attach(newParent);
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.Notify(!wasActive);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    /// The player loop: what the engine does each frame, run by the host one frame a call.
    public static class Engine
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        const float deltaTime = 1f / 60f;
        static float time;

        /// True while a Start is due or a coroutine waits.
        public static bool Busy
        {
            get { return coroutines.Count > 0 || Due().Any(); }
        }

        static IEnumerable<Component> Due()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c is MonoBehaviour && !c.started);
        }

        /// <summary>
        /// Calls Start and resumes coroutines but never Update or LateUpdate, unlike Unity; time
        /// grows a fixed 1/60 s a frame, so WaitForSeconds(2) resumes after about 120 frames
        /// whatever the clock says.
        /// </summary>
        public static void Frame()
        {
            foreach (Component component in Due().ToList())
            {
                component.started = true;
                component.Call("Start");
            }
            time += deltaTime;
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                coroutines.Remove(coroutine);
                if (coroutine.owner.gameObject.activeInHierarchy && Ready(coroutine))
                {
                    Step(coroutine);
                }
                else if (coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Add(coroutine);
                }
            }
        }

        static bool Ready(Coroutine coroutine)
        {
            CustomYieldInstruction instruction = coroutine.routine.Current as CustomYieldInstruction;
            return time >= coroutine.resumeAt && (instruction == null || !instruction.keepWaiting);
        }

        internal static void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                    coroutine.resumeAt = time + (wait == null ? 0 : wait.seconds);
                    coroutines.Add(coroutine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// Empties the scene, as loading a new one does.
        public static void Reset()
        {
            coroutines.Clear();
            GameObject.all.ToList().ForEach(g => g.MarkDestroyed());
        }
    }
}
