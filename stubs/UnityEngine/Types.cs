// Stand-in for the Unity engine: its values, input, physics, rendering and sound components, with
// only the members this project calls. Nothing is drawn or heard, and there is no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector divides by zero here and gives NaN components, whereas Unity returns the
        /// zero vector for one too small to normalize.
        /// </summary>
        public Vector3 normalized => this * (1f / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Degrees, applied in Unity's order: z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            return Euler(-MathF.Asin(f.y) * 180f / MathF.PI, MathF.Atan2(f.x, f.z) * 180f / MathF.PI, 0f);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
        public static float Ceil(float f) => MathF.Ceiling(f);
        public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.magnitude > 1f || v.magnitude < 0.01f);
                return v.normalized;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Alpha1, Alpha2, Alpha3, E, F, H, L, Q }

    public static class Input
    {
        internal static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// This only raises quitting and goes on running, whereas a built Unity player shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(GameObject other) => gameObject = other;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public bool isKinematic;

        // Mass is 1, so an impulse adds the force to the velocity.
        public void AddForce(Vector3 force, ForceMode mode) => linearVelocity += force;
    }

    public static class Physics
    {
        /// <summary>
        /// Only sphere colliders are tested here, by centre distance against the sum of the radii,
        /// whereas Unity's query finds colliders of every shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Host.Live<SphereCollider>()
            .Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray<Collider>();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        // Animations are not played, so a trigger has nothing to start.
        public void SetTrigger(string name) { }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class AudioClip : Object { }

    // No sound device: playing only sets what would be heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        bool hasPath;
        Vector3 destination;

        /// <summary>
        /// This returns true for any target, whereas Unity's agent returns false when the
        /// destination cannot be requested.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        public void ResetPath() => hasPath = false;

        // No navigation mesh: the agent walks straight toward its destination.
        internal void Walk(float deltaTime)
        {
            Vector3 way = destination - transform.position;
            float left = way.magnitude - stoppingDistance;
            if (enabled && hasPath && !isStopped && left > 0f)
                transform.position += way.normalized * MathF.Min(left, speed * deltaTime);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Raised once the old scene is gone, so that the host builds the new one.</summary>
        public static event System.Action<Scene> sceneLoaded;

        /// <summary>
        /// The scene is cleared and rebuilt within this call, whereas Unity's LoadScene finishes
        /// loading on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.Clear();
            sceneLoaded?.Invoke(new Scene { name = sceneName });
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace Unity.Cinemachine
{
    public class CinemachineCamera : UnityEngine.Behaviour
    {
        public int Priority;
    }
}
