// Stand-in for the Unity engine: the scene of GameObjects and their components, and the frame loop
// that calls the scripts' Start, FixedUpdate, OnTriggerStay and Update by name, as Unity does.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // The object leaves the scene at the end of the frame, with its children.
        public static void Destroy(GameObject obj, float t)
        {
            // The delay t is ignored here, unlike Unity, which destroys the object after t
            // seconds.
            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// The name is dropped here, unlike Unity, where it is kept as the object's name.
        /// </summary>
        public GameObject(string name)
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    /// <summary>
    /// The host's handle on the engine: each Step is one frame.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = Components<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // FixedUpdate runs once per Step at the frame's deltaTime, unlike Unity, which runs it
            // on its own fixed timestep, zero or more times a frame.
            behaviours.ForEach(b => Call(b, "FixedUpdate"));
            Components<Rigidbody>().ForEach(r => r.Simulate());

            List<Collider> colliders = Components<Collider>();
            // Any overlapping pair counts here, unlike Unity, which sends trigger messages only
            // when one of the two has a Rigidbody.
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c != trigger && c.Overlaps(trigger)))
                {
                    trigger.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnTriggerStay", other));
                }
            }
            behaviours.ForEach(b => Call(b, "Update"));

            objects.RemoveAll(o => destroyed.Any(d => o.transform.IsChildOf(d.transform)));
            destroyed.Clear();
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static List<T> Components<T>()
        {
            return objects.SelectMany(o => o.components).OfType<T>().ToList();
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }

    public enum KeyCode { Space, LeftShift }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> heldLastFrame = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        // The host's part: the keys held and the axis values from now on, each key a fresh press.
        public static void Hold(IEnumerable<string> keys, Dictionary<string, float> axisValues)
        {
            held = new HashSet<string>(keys);
            heldLastFrame = new HashSet<string>();
            axes = axisValues;
        }

        internal static void EndFrame()
        {
            heldLastFrame = held;
        }

        public static bool GetKey(string name)
        {
            return held.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            return GetKey(key.ToString());
        }

        public static bool GetKeyDown(string name)
        {
            return held.Contains(name) && !heldLastFrame.Contains(name);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown("Mouse" + button);
        }

        public static float GetAxis(string axisName)
        {
            // A name not held gives 0, so an unknown axis reads as 0, unlike Unity, which throws
            // for an axis not defined in its input settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        // Nothing is drawn here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // Nothing is drawn here, so a colour carries no value.
    public struct Color
    {
        public static Color yellow => new Color();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The host's part: the builder of each scene in the build, by build index.
        public static Dictionary<int, System.Action> builders = new Dictionary<int, System.Action>();
        static Scene activeScene;
        static int? pendingScene;

        // The scene is loaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        internal static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            activeScene.buildIndex = pendingScene.Value;
            pendingScene = null;
            Engine.objects.Clear();
            builders[activeScene.buildIndex]();
        }
    }
}
