// Plain stand-in for the Unity engine (not Unity's code): the transform tree, the scenes and the
// frame loop that the host drives. Time moves by a fixed step each frame so that runs repeat.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: it resets it, runs frames and sets the input of a frame.
    /// </summary>
    public static class EngineLoop
    {
        public enum Phase { Immediate, Update, EndOfFrame }

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> AsyncLoads = new List<AsyncOperation>();
        internal static string PendingLoad;
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// While a scene is being built no message is sent; the load wakes its objects after.
        /// </summary>
        public static bool Building { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static HashSet<KeyCode> KeysDown { get; } = new HashSet<KeyCode>();
        public static HashSet<int> MouseButtonsDown { get; } = new HashSet<int>();
        public static HashSet<int> MouseButtonsUp { get; } = new HashSet<int>();
        public static Vector3 MousePosition { get; set; }

        /// <summary>
        /// True while a scene load is requested and not yet done.
        /// </summary>
        public static bool Loading => PendingLoad != null || AsyncLoads.Count > 0;

        /// <summary>
        /// Drops every object, scene and event, as a new start of the engine.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in GameObjects.ToList()) MarkDestroyed(gameObject);
            GameObjects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Invokes.Clear(); DestroyQueue.Clear(); AsyncLoads.Clear();
            PendingLoad = null; Building = false; QuitRequested = false;
            KeysDown.Clear(); MouseButtonsDown.Clear(); MouseButtonsUp.Clear(); MousePosition = Vector3.zero;
            Time.time = 0; Time.frameCount = 0;
            Screen.SetResolution(1366, 768, true);
            SceneManager.Clear();
            PlayerPrefs.Clear();
            Random.Seed(0);
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end - Time.deltaTime / 2 && !QuitRequested;) Frame();
        }

        public static void Frame()
        {
            // A scene whose activation was allowed in an earlier frame loads first.
            foreach (var operation in AsyncLoads.Where(o => o.allowSceneActivation).ToList())
            {
                AsyncLoads.Remove(operation);
                SceneManager.Load(operation.sceneName);
                operation.progress = 1f;
            }
            foreach (var behaviour in Behaviours.ToList().Where(b => !b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate is sent once a frame, just before Update, whereas Unity runs it on its
            // own fixed time step, zero or more times a frame; LateUpdate is not sent at all in
            // this stub, unlike Unity.
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var behaviour in Behaviours.ToList().Where(b => !b.destroyed && b.started && b.isActiveAndEnabled))
                {
                    Send(behaviour, message);
                }
            }
            StepCoroutines(Phase.Update);
            foreach (var invoke in Invokes.Where(i => i.time <= Time.time + 0.0001f).ToList())
            {
                Invokes.Remove(invoke);
                if (!invoke.owner.destroyed) Send(invoke.owner, invoke.method);
            }
            StepCoroutines(Phase.EndOfFrame);
            foreach (var value in DestroyQueue.ToList())
            {
                DestroyNow(value);
            }
            DestroyQueue.Clear();
            if (PendingLoad != null)
            {
                string name = PendingLoad;
                PendingLoad = null;
                SceneManager.Load(name);
            }
            KeysDown.Clear(); MouseButtonsDown.Clear(); MouseButtonsUp.Clear();
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        private static void StepCoroutines(Phase phase)
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutine.stopped = true;
                coroutine.Step(phase);
            }
            Coroutines.RemoveAll(c => c.stopped || c.finished);
        }

        internal static void Send(Behaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!Messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = behaviour.GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                            null, Type.EmptyTypes, null);
                }
                Messages[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(behaviour, null);
                // Any message whose method returns an IEnumerator is run as a coroutine here,
                // whereas Unity does this for Start but not for Awake or Update.
                if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)behaviour).StartCoroutine(routine);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }

        internal static void Wake(Behaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabledFlag && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy) SendEnable(behaviour);
        }

        internal static void SendEnable(Behaviour behaviour)
        {
            if (behaviour.enableSent) return;
            behaviour.enableSent = true;
            Send(behaviour, "OnEnable");
        }

        internal static void SendDisable(Behaviour behaviour)
        {
            if (!behaviour.enableSent) return;
            behaviour.enableSent = false;
            Send(behaviour, "OnDisable");
        }

        /// <summary>
        /// Sends Awake, OnEnable or OnDisable down the tree of an object whose activeInHierarchy
        /// has changed, and ends the coroutines of what went inactive.
        /// </summary>
        internal static void ActivationChanged(GameObject gameObject, bool wasActive)
        {
            bool active = gameObject.activeInHierarchy;
            if (active == wasActive || Building) return;
            Visit(gameObject, active);
        }

        private static void Visit(GameObject gameObject, bool active)
        {
            foreach (var behaviour in gameObject.components.OfType<Behaviour>().ToList())
            {
                if ((active && !gameObject.activeInHierarchy) || behaviour.destroyed) break;
                if (active) Wake(behaviour);
                else
                {
                    SendDisable(behaviour);
                    Coroutines.Where(c => c.owner == behaviour).ToList().ForEach(c => c.stopped = true);
                }
            }
            foreach (var child in gameObject.transform.children.ToList().Where(c => c.gameObject.active))
            {
                Visit(child.gameObject, active);
            }
        }

        internal static void DestroyNow(Object value)
        {
            if (value.destroyed) return;
            if (value is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy) Visit(gameObject, false);
                gameObject.transform.SetParent(null, true);
                MarkDestroyed(gameObject);
            }
            else if (value is Component component)
            {
                if (component is Behaviour behaviour) SendDisable(behaviour);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                value.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            foreach (var child in gameObject.transform.children.ToList()) MarkDestroyed(child.gameObject);
            gameObject.destroyed = true;
            foreach (var component in gameObject.components) component.destroyed = true;
            GameObjects.Remove(gameObject);
            Behaviours.RemoveAll(b => b.gameObject == (object)gameObject);
            Coroutines.RemoveAll(c => c.owner.gameObject == (object)gameObject);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Adds the parents' local positions only, ignoring their rotation and scale, which
            // Unity's position applies.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public Transform root => parentTransform is null ? this : parentTransform.root;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
            EngineLoop.ActivationChanged(gameObject, wasActive);
        }

        /// <summary>
        /// Finds a child by name, or by a path of names separated by '/'.
        /// </summary>
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (var part in name.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.gameObject.name == part);
            }
            return found;
        }

        /// <summary>
        /// Subtracts the world position only, whereas Unity's InverseTransformPoint also undoes
        /// rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        /// <summary>
        /// Jumps from 0.9 to 1 when the scene loads, with no values between; in Unity, progress
        /// rises gradually toward 0.9 while the scene loads.
        /// </summary>
        public float progress { get; internal set; } = 0.9f;
        public bool isDone => progress >= 1f;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static Scene activeScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// The host registers a builder for each scene; it makes the scene's objects as Unity would
        /// from the scene file.
        /// </summary>
        public static void RegisterScene(string name, Action builder) => Builders[name] = builder;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName) => EngineLoop.PendingLoad = sceneName;

        /// <summary>
        /// An operation started during a frame has its scene loaded whole at the start of the next
        /// frame, unlike Unity, which loads it in the background over several frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation { sceneName = sceneName };
            EngineLoop.AsyncLoads.Add(operation);
            return operation;
        }

        internal static void Clear()
        {
            Builders.Clear();
            sceneLoaded = null;
            activeScene = default;
        }

        internal static void Load(string name)
        {
            foreach (var root in EngineLoop.GameObjects.Where(g => g.transform.parent is null && !g.keptOnLoad).ToList())
            {
                EngineLoop.DestroyNow(root);
            }
            EngineLoop.Building = true;
            try
            {
                Builders[name]();
            }
            finally
            {
                EngineLoop.Building = false;
            }
            activeScene = new Scene { name = name };
            foreach (var behaviour in EngineLoop.Behaviours.ToList().Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
            {
                EngineLoop.Wake(behaviour);
            }
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}
