// Plain stand-in for the Unity engine (not Unity's code): the object model that the game's scripts
// use. GameObjects with active flags and a transform tree, components, messages found by name,
// coroutines, Invoke, Instantiate and Destroy. The frame loop lives in EngineLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object value) => value != null;

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object value)
        {
            if (!(value is null))
            {
                EngineLoop.DestroyQueue.Add(value);
            }
        }

        public static void DontDestroyOnLoad(Object value)
        {
            GameObject gameObject = value as GameObject ?? (value as Component)?.gameObject;
            // A child object marks its root here as kept on load, while Unity accepts only root
            // objects and logs a warning for a child.
            gameObject.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original);

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            return EngineLoop.GameObjects.ToList()
                .Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).Cast<Object>().ToArray()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keptOnLoad;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform here, even outside a canvas, while Unity gives a
            // plain Transform to objects that are not UI elements; CopyTree relies on the cast to
            // RectTransform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.GameObjects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            EngineLoop.ActivationChanged(this, wasActive);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Serialization.FillDefaults(component);
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                EngineLoop.Behaviours.Add(behaviour);
                if (activeInHierarchy && !EngineLoop.Building)
                {
                    EngineLoop.Wake(behaviour);
                }
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (gameObject.activeInHierarchy && awoken)
                {
                    if (value) EngineLoop.SendEnable(this);
                    else EngineLoop.SendDisable(this);
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineLoop.Coroutines.Add(coroutine);
            coroutine.Step(EngineLoop.Phase.Immediate);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.Coroutines.Where(c => c.owner == this && c.routine == routine).ToList().ForEach(c => c.stopped = true);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        public void StopAllCoroutines()
        {
            EngineLoop.Coroutines.Where(c => c.owner == this).ToList().ForEach(c => c.stopped = true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T value = (T)Activator.CreateInstance(typeof(T), true);
            Serialization.FillDefaults(value);
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// One running coroutine; it steps in the frame phase that its last yield asked for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool stopped;
        internal bool finished;
        private object waiting;
        private float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready(EngineLoop.Phase phase)
        {
            switch (waiting)
            {
                case WaitForEndOfFrame _: return phase == EngineLoop.Phase.EndOfFrame;
                case WaitForSeconds _: return phase == EngineLoop.Phase.Update && Time.time >= resumeTime;
                case Coroutine other: return phase == EngineLoop.Phase.Update && (other.finished || other.stopped);
                case AsyncOperation operation: return phase == EngineLoop.Phase.Update && operation.isDone;
                case CustomYieldInstruction custom: return phase == EngineLoop.Phase.Update && !custom.keepWaiting;
                default: return phase == EngineLoop.Phase.Update;
            }
        }

        internal void Step(EngineLoop.Phase phase)
        {
            if (stopped || finished || (phase != EngineLoop.Phase.Immediate && !Ready(phase)))
            {
                return;
            }
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                more = false;
            }
            if (!more)
            {
                finished = true;
                return;
            }
            waiting = routine.Current;
            if (waiting is WaitForSeconds wait)
            {
                resumeTime = Time.time + wait.seconds;
            }
        }
    }

    /// <summary>
    /// Unity's serializer where the game relies on it: which fields are serialized, the empty
    /// values it gives them, and the copy that Instantiate makes.
    /// </summary>
    internal static class Serialization
    {
        internal static IEnumerable<System.Reflection.FieldInfo> Fields(Type type)
        {
            // Fields of any type are returned, readonly ones and types such as Dictionary
            // included, which Unity's serializer skips; Instantiate here assigns them in the copy,
            // and a Dictionary ends up as the same instance shared with the original.
            for (; type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component)
                   && type != typeof(ScriptableObject) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                     | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    bool engineType = type.Namespace != null && (type.Namespace.StartsWith("UnityEngine") || type.Namespace.StartsWith("TMPro"));
                    if (!field.IsNotSerialized && (field.IsPublic || engineType || field.IsDefined(typeof(SerializeField), true)))
                    {
                        yield return field;
                    }
                }
            }
        }

        internal static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                   && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string);
        }

        /// <summary>
        /// Gives strings, lists, arrays and serializable classes their empty values, as Unity does
        /// for a new component.
        /// </summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            // Filling stops after eight nested levels, leaving deeper serializable fields null,
            // while Unity's serializer goes ten levels deep.
            if (depth > 7)
            {
                return;
            }
            foreach (var field in Fields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                {
                    continue;
                }
                Type type = field.FieldType;
                if (type == typeof(string))
                {
                    field.SetValue(target, "");
                }
                else if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
                else if (IsSerializableClass(type) && !type.IsAbstract)
                {
                    object value = type.GetConstructor(Type.EmptyTypes) != null
                        ? Activator.CreateInstance(type)
                        : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                    FillDefaults(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>
    /// Instantiate: copies a GameObject with its children and components, copies their serialized
    /// fields, and points references inside the copy at the copy's own objects.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            // A ScriptableObject passed here fails the cast to Component and throws, whereas Unity
            // clones it.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool building = EngineLoop.Building;
            EngineLoop.Building = true;
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    foreach (var field in Serialization.Fields(component.GetType()))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(component), map, 0));
                    }
                }
            }
            EngineLoop.Building = building;
            if (!building && copy.activeInHierarchy)
            {
                EngineLoop.ActivationChanged(copy, false);
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            // Only local position, scale and sizeDelta are carried over and other transform values
            // stay as the new object has them, while Unity copies the whole transform.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                Component added = copy.AddComponent(component.GetType());
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)added).enabledFlag = behaviour.enabledFlag;
                }
                map[component] = added;
            }
            foreach (var child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object reference: return map.TryGetValue(reference, out var mapped) ? mapped : reference;
                case Delegate callback:
                    return callback.Target is Object target && map.TryGetValue(target, out var newTarget)
                        ? Delegate.CreateDelegate(callback.GetType(), newTarget, callback.Method) : callback;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map, depth + 1));
                    return newList;
            }
            Type type = value.GetType();
            if (!Serialization.IsSerializableClass(type) || depth > 7)
            {
                return value;
            }
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            // Every field of a nested serializable class is copied, NonSerialized and private ones
            // included, while Unity copies only the fields it serializes.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                  | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
                }
            }
            return copy;
        }
    }
}
