// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, coroutines and Time), with Engine.RunFrame doing the engine's frame loop.
// Scripts' private Awake, OnEnable, Start, FixedUpdate and OnDisable are found and called by reflection.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Destroys a GameObject at once: its scripts get OnDisable and lose their coroutines.</summary>
        public static void Destroy(Object obj)
        {
            // Destroy acts at once and only on a GameObject. Unity delays it to the end of the
            // frame, calls OnDestroy, and also destroys a Component passed in, which this stub
            // ignores.
            if (obj is GameObject gameObject)
            {
                gameObject.SetActive(false);
                gameObject.destroyed = true;
                gameObject.transform.SetParent(null);
                MonoBehaviour.scripts.RemoveAll(script => script.transform.root == gameObject.transform);
            }
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => this.activeSelf && !this.destroyed && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            Component component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            if (component is MonoBehaviour script && this.activeInHierarchy)
            {
                script.Activate(true);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in this.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public void SetActive(bool value)
        {
            bool wasActive = this.activeInHierarchy;
            this.activeSelf = value;
            if (this.activeInHierarchy != wasActive)
            {
                this.Propagate(!wasActive);
            }
        }

        // Tells this object's scripts, and those of its children that are active themselves, that
        // they became active or inactive in the hierarchy.
        private void Propagate(bool active)
        {
            foreach (Component component in this.components.ToArray())
            {
                (component as MonoBehaviour)?.Activate(active);
            }
            foreach (Transform child in this.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Propagate(active);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => this.gameObject.transform;

        public override string name { get => this.gameObject.name; set => this.gameObject.name = value; }

        public T GetComponent<T>() => this.gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Transform root => this.parent == null ? this : this.parent.root;

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            // Only adds the parent's position. Unity also applies the parent's rotation and scale.
            get => this.parent == null ? this.localPosition : this.parent.position + this.localPosition;
            set => this.localPosition = this.parent == null ? value : value - this.parent.position;
        }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        /// <summary>Finds a descendant by a path of names such as "a/b/c", inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.Find(child => child.name == name);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        private bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            routine.stopped = true;
        }

        internal void Activate(bool active)
        {
            if (active)
            {
                if (!this.awoken)
                {
                    this.awoken = true;
                    scripts.Add(this);
                    this.Call("Awake");
                }
                this.Call("OnEnable");
            }
            else
            {
                this.Call("OnDisable");
                Coroutine.running.ForEach(coroutine => coroutine.stopped |= coroutine.owner == this);
            }
        }

        internal void Call(string message)
        {
            MethodInfo method = this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool stopped;
        private int frame;
        private float resumeAt;

        // Runs the routine at once up to its first yield.
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            running.Add(this);
            this.Resume();
        }

        // `yield return null` resumes in the next frame, WaitForSeconds once that much time has passed.
        private void Resume()
        {
            this.frame = Time.frameCount;
            if (!this.routine.MoveNext())
            {
                this.stopped = true;
            }
            else
            {
                this.resumeAt = this.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            }
        }

        internal static void StepAll()
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (!coroutine.stopped && Time.frameCount > coroutine.frame && Time.time >= coroutine.resumeAt)
                {
                    coroutine.Resume();
                }
            }
            running.RemoveAll(coroutine => coroutine.stopped);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s here. In Unity, deltaTime is the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;

        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
        }
    }

    /// <summary>The host's side of the engine: runs frames of the scripts that are active.</summary>
    public static class Engine
    {
        /// <summary>Each frame: time moves on by Time.deltaTime, active scripts get Start (once) and
        /// FixedUpdate, then the coroutines step.</summary>
        public static void RunFrame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Time.Advance();
                foreach (MonoBehaviour script in MonoBehaviour.scripts.ToArray())
                {
                    // Behaviour.enabled is never checked, so a disabled script still gets Start,
                    // FixedUpdate and OnEnable. Unity skips these for a disabled behaviour.
                    if (!script.started && script.gameObject.activeInHierarchy)
                    {
                        script.started = true;
                        script.Call("Start");
                    }
                }
                foreach (MonoBehaviour script in MonoBehaviour.scripts.ToArray())
                {
                    if (script.gameObject.activeInHierarchy)
                    {
                        // FixedUpdate runs exactly once per frame and no Update is called. Unity
                        // calls Update every frame and FixedUpdate as many times as fixed steps
                        // fall due.
                        script.Call("FixedUpdate");
                    }
                }
                Coroutine.StepAll();
            }
        }
    }
}
