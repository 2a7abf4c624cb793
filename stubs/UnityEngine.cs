// A stand-in for the Unity engine with what the scripts call; Engine, its one addition, runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static System.Reflection.BindingFlags;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public enum KeyCode { E }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 right => new(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color yellow => new(1, 0.92f, 0.016f, 1);
        public static Color white => new(1, 1, 1, 1);
    }

    public class Object
    {
        internal bool destroyed;
        public static implicit operator bool(Object o) => o is not null && !o.destroyed && (o is not Component c || c.gameObject);
        /// <summary>
        /// Marks the object destroyed at once, so it tests false immediately; Unity defers
        /// destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object o) => o.destroyed = true;
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
        public static T FindObjectOfType<T>() => Engine.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        // Hands back the original: each scene builds its prefab anew.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            original.transform.parent = parent;
            original.SetActive(true);
            return original;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true, kept;
        internal List<Component> components = [];

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => active = value;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new(1, 1, 1);
        public Transform parent;

        public Vector3 position
        {
            // Adds the parent's position to localPosition and ignores the parent's rotation and
            // scale, which Unity applies.
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public record WaitForSeconds(float seconds);

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> flags = [];
        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
        public string name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Plays nothing here, unlike Unity's AudioSource.Play.
        /// </summary>
        public void Play() { }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        List<Collider2D> inside = [];

        /// <summary>
        /// Unlike Unity's 2D physics, which resolves whole shapes, this tests only the point at the
        /// bottom centre of the body against solid colliders and lifts the body onto the one it
        /// finds, so nothing blocks sideways motion.
        /// </summary>
        internal void Step(float dt)
        {
            var box = GetComponent<Collider2D>();
            var joint = GetComponent<FixedJoint2D>();
            if (joint && joint.enabled)
            {
                velocity = joint.connectedBody.velocity;
            }
            velocity.y -= 9.81f * dt;
            transform.position += (Vector3)(velocity * dt);
            var feet = transform.position - new Vector3(0, box.size.y / 2, 0);
            var ground = Engine.Colliders().FirstOrDefault(c => c != box && !c.isTrigger && c.Holds(feet));
            if (ground)
            {
                transform.position += new Vector3(0, ground.transform.position.y + ground.size.y / 2 - feet.y, 0);
                velocity.y = 0;
            }
            var now = Engine.Colliders().Where(c => c.isTrigger && c.Holds(transform.position)).ToList();
            foreach (var trigger in now.Except(inside))
            {
                // Sent only on entry and only to scripts on the moving body's object; Unity also
                // notifies the trigger's object and sends stay and exit messages.
                Engine.Send("OnTriggerEnter2D", s => s.gameObject == gameObject, trigger);
            }
            inside = now;
        }
    }

    public class FixedJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size;
        internal bool Holds(Vector2 p) => Math.Abs(p.x - transform.position.x) <= size.x / 2 && Math.Abs(p.y - transform.position.y) <= size.y / 2;
    }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class LayerMask
    {
        static List<string> layers = ["Default"];
        /// <summary>
        /// An unknown name is appended as a new layer; Unity returns -1 for a layer name that is
        /// not defined.
        /// </summary>
        public static int NameToLayer(string name) => (layers = layers.Union([name]).ToList()).IndexOf(name);
    }

    public static class Physics2D
    {
        public static bool queriesStartInColliders = true;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Linecast(origin, origin + direction * distance, layerMask);

        /// <summary>
        /// Samples 101 points along the segment, so a collider thinner than a hundredth of its
        /// length can be missed; Unity casts exactly.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => new()
        {
            collider = Enumerable.Range(0, 101)
                .Select(i => Engine.Colliders().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) == 1 && c.Holds(Vector3.Lerp(start, end, i / 100f)) && (queriesStartInColliders || !c.Holds(start))))
                .FirstOrDefault(c => c)
        };
    }

    public static class Input
    {
        internal static string[] keys = [], lastKeys = [];
        public static bool GetKey(string name) => keys.Contains(name);
        public static bool GetKeyDown(string name) => keys.Except(lastKeys).Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown($"{key}".ToLower());
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Debug
    {
        public static void Log(object message) { }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Engine
    {
        public static Dictionary<string, Action> scenes = [];
        public static string scene;
        public static float time;
        public static bool quit;
        internal static string next;
        internal static List<GameObject> objects = [];
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = [];

        public static void Frame(float dt, params string[] keys)
        {
            (Input.lastKeys, Input.keys) = (Input.keys, keys);
            time += dt;
            var due = routines.Where(r => time >= r.at).ToList();
            routines.RemoveAll(due.Contains);
            Awake();
            Send("Start", s => !s.started && (s.started = true));
            Send("FixedUpdate");
            Colliders().Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b).ToList().ForEach(b => b.Step(dt));
            Send("Update");
            due.ForEach(r => Resume(r.owner, r.routine));
            Send("LateUpdate");
            if (next != null)
            {
                objects.RemoveAll(g => g.destroyed |= !g.kept);
                scenes[scene = next]();
                next = null;
                Awake();
            }
        }

        static void Awake() => Send("Awake", s => !s.awoken && (s.awoken = true));

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
            {
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g && g.active);

        internal static IEnumerable<Collider2D> Colliders() => Live().Select(g => g.GetComponent<Collider2D>()).Where(c => c && c.enabled);

        internal static void Send(string message, Func<MonoBehaviour, bool> due = null, params object[] args)
        {
            foreach (var s in Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s && s.enabled && (due == null || due(s))))
            {
                s.GetType().GetMethod(message, Instance | Public | NonPublic)?.Invoke(s, args);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.next = name;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour
    {
        public float weight;
    }
}
