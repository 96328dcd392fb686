// Stands in for the Unity engine: the loaded scene, its frames, input, time, the cursor and the log.
// Engine is the host's side: it sets the scene builder, loads scenes, fills serialized fields and
// runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The host's builder for each build index.
        public static Action<int> sceneBuilder;
        public static int loadedScene { get; private set; } = -1;
        internal static readonly List<Component> components = new List<Component>();
        internal static int? sceneToLoad;

        // The scene's objects go and the builder makes the next scene.
        public static void Load(int buildIndex)
        {
            components.Clear();
            sceneToLoad = null;
            loadedScene = buildIndex;
            sceneBuilder(buildIndex);
            StartNew();
        }

        // Sets a [SerializeField] field by name, as Unity does from a scene file.
        public static void SetField(Component component, string fieldName, object value)
        {
            component.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(component, value);
        }

        public static void RunFrame()
        {
            StartNew();
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, "Update");
            }
            foreach (Rigidbody body in components.OfType<Rigidbody>().ToList())
            {
                body.transform.position += body.velocity * Time.deltaTime;
                Collider own = body.GetComponent<Collider>();
                foreach (Collider other in Physics.Colliders().ToList())
                {
                    if (own == null || other == own || !own.Touches(other))
                    {
                        continue;
                    }
                    foreach (MonoBehaviour behaviour in body.gameObject.components.OfType<MonoBehaviour>())
                    {
                        Call(behaviour, "OnCollisionStay", new Collision(other.gameObject));
                    }
                }
            }
            if (sceneToLoad.HasValue)
            {
                Load(sceneToLoad.Value);
            }
        }

        // Start runs once for each new MonoBehaviour, in the order that they were added.
        static void StartNew()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        // A script's exception is logged and the frame goes on.
        static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                method?.Invoke(behaviour, arguments.Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.Log(exception.InnerException);
            }
        }
    }

    // Axis values and mouse buttons that the host sets for a frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        // Lets the host know that the game asked to quit.
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        // Written to standard error, as the player log would be.
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        // There is no renderer, so nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
