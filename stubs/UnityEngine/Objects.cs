// Stand-in for the Unity engine (4.x API): objects, components and the frame loop that plays the engine's part.
// It holds only what the game's scripts call; it is not the engine.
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

        // Takes effect at the end of the frame, as in the engine.
        public static void Destroy(Object obj) { obj.destroyed = true; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeSelf);

        // Adds first what [RequireComponent] asks for and the object lacks, then calls Awake at once.
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUIText guiText => GetComponent<GUIText>();
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>
        /// In this stub parent is a plain field: setting it keeps no list of children and never
        /// moves the transform with its parent, unlike Unity, where a child follows its parent's
        /// position and rotation.
        /// </summary>
        public Transform parent;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }

        public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Engine.Send(this, methodName)); }

        // Runs the routine to its first yield at once, as the engine does; the frame loop resumes it.
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Routine { owner = this, body = routine }); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Material
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// In this stub velocity is only stored; nothing moves the object by it or applies gravity,
    /// unlike a Unity Rigidbody, which the physics step moves.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    // An axis-aligned box of the given size around its transform's position.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// This overlap test ignores rotation and needs no Rigidbody on either object, whereas
        /// Unity sends collision messages only when at least one of the pair has a non-kinematic
        /// Rigidbody.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public class Collision
    {
        public readonly Collider collider;
        public GameObject gameObject => collider.gameObject;
        internal Collision(Collider collider) { this.collider = collider; }
    }

    /// <summary>
    /// In this stub isPlaying stays true once Play is called; in Unity it turns false when the clip
    /// ends.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    // The host's side: runs frames at a fixed step and finds lifecycle methods by name, as the engine does.
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float time; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static int frame;

        /// <summary>
        /// Each frame here runs FixedUpdate exactly once at a fixed 0.02-second step, unlike Unity,
        /// which may run it zero or several times in a rendered frame.
        /// </summary>
        public static void Run(int frames)
        {
            for (int n = 0; n < frames; n++, frame++)
            {
                Time.time = (float)(frame * 0.02);
                foreach (var behaviour in Behaviours().Where(b => !b.started))
                {
                    behaviour.started = true;
                    if (Send(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
                }
                foreach (var behaviour in Behaviours()) Send(behaviour, "FixedUpdate");
                Collide();
                foreach (var behaviour in Behaviours()) Send(behaviour, "Update");
                foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
                {
                    invokes.Remove(call);
                    Send(call.owner, call.method);
                }
                foreach (var routine in routines.Where(r => r.frame < frame && r.time <= Time.time).ToList()) Resume(routine);
                objects.RemoveAll(o => o.destroyed);
                foreach (var o in objects) o.components.RemoveAll(c => c.destroyed);
                invokes.RemoveAll(c => c.owner.destroyed || c.owner.gameObject.destroyed);
                routines.RemoveAll(r => r.owner.destroyed || r.owner.gameObject.destroyed);
                Input.EndFrame();
                if (Application.pending != null) Application.LoadLevel(Application.pending);
            }
        }

        internal static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            contacts.Clear();
        }

        // `yield return null` waits for the next frame; WaitForSeconds also until that time has passed.
        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.frame = frame;
            routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            routines.Add(routine);
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeSelf && !o.destroyed)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        static void Collide()
        {
            var colliders = objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Except(contacts)) Tell(pair, "OnCollisionEnter");
            foreach (var pair in contacts.Except(now)) Tell(pair, "OnCollisionExit");
            contacts = now;
        }

        static void Tell((Collider a, Collider b) pair, string message)
        {
            foreach (var behaviour in pair.a.GetComponents<MonoBehaviour>()) Send(behaviour, message, new Collision(pair.b));
            foreach (var behaviour in pair.b.GetComponents<MonoBehaviour>()) Send(behaviour, message, new Collision(pair.a));
        }

        internal static object Send(object target, string method, params object[] args)
        {
            var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return found?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : args, null);
        }
    }
}
