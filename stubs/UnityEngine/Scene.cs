// Stand-in for the Unity engine: a plain scene of GameObjects and components run frame by frame,
// with only the members this project calls, and Host, the few calls a host needs to run it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's null rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f) => Host.doomed.Add((Time.time + t, obj));

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(clone, f.GetValue(c));
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.Children.ToList()) Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.scene.Add(this);
        }

        // A prefab's objects are never active in the hierarchy, so they never run.
        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => components.OfType<T>()
            .Concat(transform.Children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.GetComponentsInChildren<T>()))
            .ToArray();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Wake(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindWithTag(string tag) => Host.scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Switching enabled here only gates Start and Update in Host.Frame; this stub sends no
        /// OnEnable or OnDisable, while Unity calls them when enabled changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) =>
            Host.timers.Add((Time.time + time, this, () => Host.Send(this, methodName)));

        /// <summary>
        /// On an inactive object the routine silently never runs here; Unity logs an error instead.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; internal set; }

        internal IEnumerable<Transform> Children => Host.scene.Select(g => g.transform).Where(t => ReferenceEquals(t.parent, this));

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

        // Keeps the world position and rotation, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent = newParent;
            position = p;
            rotation = r;
            Host.Wake(gameObject);
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    /// <summary>
    /// The host's side of the stand-in: runs frames, feeds input and makes prefabs.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(float at, MonoBehaviour owner, Action run)> timers = new List<(float, MonoBehaviour, Action)>();
        internal static readonly List<(float at, Object target)> doomed = new List<(float, Object)>();
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>An object outside the scene: it never runs, and Instantiate copies it in.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>Puts a key down or up for the next frame.</summary>
        public static void Key(KeyCode key, bool down) => Set(key, down);

        /// <summary>Puts a mouse button (0 left, 1 right) down or up for the next frame.</summary>
        public static void Mouse(int button, bool down) => Set(button, down);

        static void Set(object input, bool down)
        {
            if (down) { if (Input.held.Add(input)) Input.down.Add(input); }
            else if (Input.held.Remove(input)) Input.up.Add(input);
        }

        /// <summary>Runs one frame of the given length, in Unity's order.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(Runs).ToList())
                if (!b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in behaviours.Where(Runs).ToList()) Send(b, "Update");

            // Bodies only move by linearVelocity, after Update; unlike Unity, this stub applies no
            // gravity, drag or collision response, and Unity's physics steps before Update.
            foreach (Rigidbody body in Live<Rigidbody>().Where(r => !r.isKinematic))
                body.transform.position += body.linearVelocity * deltaTime;
            foreach (AI.NavMeshAgent agent in Live<AI.NavMeshAgent>()) agent.Walk(deltaTime);
            Contacts();

            foreach (var timer in timers.ToList().Where(t => t.at <= Time.time))
            {
                timers.Remove(timer);
                if (timer.owner != null) timer.run();
            }
            foreach (var d in doomed.ToList().Where(d => d.at <= Time.time))
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            Input.down.Clear();
            Input.up.Clear();
        }

        static bool Runs(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;

        internal static IEnumerable<T> Live<T>() =>
            scene.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        // Calls a message or an Invoke target by name, private ones included, where the type has it.
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo m))
                methods[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, m.GetParameters().Length == 0 ? null : args);
        }

        static void SendAll(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
        }

        // Awake runs once for each component, as soon as its object is active in the hierarchy.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            foreach (Transform child in g.transform.Children.ToList()) Wake(child.gameObject);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject.activeInHierarchy && routine.MoveNext())
                timers.Add((Time.time + ((routine.Current as WaitForSecondsRealtime)?.seconds ?? 0f), owner, () => Resume(owner, routine)));
        }

        internal static void Kill(Object target)
        {
            if (target is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)target;
            foreach (Transform child in g.transform.Children.ToList()) Kill(child.gameObject);
            g.destroyed = true;
            foreach (Component part in g.components) part.destroyed = true;
            scene.Remove(g);
        }

        internal static void Clear()
        {
            foreach (GameObject g in scene.ToList()) Kill(g);
            timers.Clear();
            doomed.Clear();
            touching.Clear();
        }

        static bool Moving(SphereCollider c) => c.GetComponent<Rigidbody>() is Rigidbody r && !r.isKinematic;

        // Triggers go to both objects on enter, stay and exit; collisions on enter, when one side
        // has a non-kinematic Rigidbody.
        static void Contacts()
        {
            List<SphereCollider> colliders = Live<SphereCollider>().ToList();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject &&
                        Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                bool before = touching.Contains((a, b));
                // Trigger messages go out here even when neither object has a Rigidbody, as with
                // the player and the shop; Unity sends them only when one side has a Rigidbody or
                // a CharacterController.
                if (a.isTrigger || b.isTrigger)
                {
                    string message = before ? "OnTriggerStay" : "OnTriggerEnter";
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
                else if (!before && (Moving(a) || Moving(b)))
                {
                    SendAll(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                    SendAll(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)))
                if ((a.isTrigger || b.isTrigger) && a != null && b != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    SendAll(a.gameObject, "OnTriggerExit", b);
                    SendAll(b.gameObject, "OnTriggerExit", a);
                }
            touching = now;
        }
    }
}
