// The host's part of Unity: it starts the stand-in engine on the game's scenes, runs the frames,
// and calls what a click on a button would call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class GameHost
{
    private static readonly Dictionary<Object, string> ShownTexts = new Dictionary<Object, string>();

    /// <summary>
    /// The Assets folder of the repository, found from the working folder or from the program's.
    /// </summary>
    public static string FindAssets()
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var folder = new DirectoryInfo(start); folder != null; folder = folder.Parent)
            {
                if (Directory.Exists(Path.Combine(folder.FullName, "Assets", "Resources"))) return Path.Combine(folder.FullName, "Assets");
            }
        }
        throw new DirectoryNotFoundException("Assets folder not found");
    }

    /// <summary>
    /// A fresh engine with the four scenes registered, loading the Loader scene.
    /// </summary>
    public static void Start(string persistentDataPath, string dataPath = null)
    {
        EngineLoop.Reset();
        ShownTexts.Clear();
        Application.dataPath = dataPath ?? FindAssets();
        Application.persistentDataPath = persistentDataPath;
        Directory.CreateDirectory(persistentDataPath);
        SceneBuilders.Register();
        SceneManager.LoadScene(Scenes.Loader);
        EngineLoop.Frame();
    }

    /// <summary>
    /// Runs frames until the Loader scene has handed over to Title.
    /// </summary>
    public static void Boot()
    {
        for (int frame = 0; frame < 3000 && !EngineLoop.QuitRequested && ScenesController.GetActiveSceneName() == Scenes.Loader; frame++)
        {
            EngineLoop.Frame();
        }
        Settle();
    }

    /// <summary>
    /// Runs one frame, then more until nothing is loading, then one more so that what a load made
    /// has started.
    /// </summary>
    public static void Settle()
    {
        EngineLoop.Frame();
        for (int frame = 0; frame < 3000 && !EngineLoop.QuitRequested && EngineLoop.Loading; frame++)
        {
            EngineLoop.Frame();
        }
        EngineLoop.Frame();
    }

    /// <summary>
    /// "Type.Method [argument]" or "Type[n].Method [argument]" calls the method on the first (or
    /// n-th) active object of that type; "wait S" runs S seconds; "key K" presses a key a frame;
    /// "mouse X Y" puts the pointer at a screen point; "click" presses the left button for a frame
    /// and releases it on the next; "activate NAME" sets the scene object of that name active.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : null;
        if (words[0] == "wait")
        {
            EngineLoop.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
            return;
        }
        if (words[0] == "key")
        {
            EngineLoop.KeysDown.Add(Enum.Parse<KeyCode>(argument, true));
            return;
        }
        if (words[0] == "mouse")
        {
            float[] point = argument.Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            EngineLoop.MousePosition = new Vector3(point[0], point[1], 0);
            return;
        }
        if (words[0] == "click")
        {
            EngineLoop.MouseButtonsDown.Add(0);
            EngineLoop.Frame();
            EngineLoop.MouseButtonsUp.Add(0);
            return;
        }
        if (words[0] == "activate")
        {
            SceneObject(argument).SetActive(true);
            return;
        }
        int dot = words[0].LastIndexOf('.');
        string typeName = words[0].Substring(0, dot), methodName = words[0].Substring(dot + 1);
        int index = 0;
        if (typeName.EndsWith("]"))
        {
            int open = typeName.IndexOf('[');
            index = int.Parse(typeName.Substring(open + 1, typeName.Length - open - 2));
            typeName = typeName.Substring(0, open);
        }
        Type type = typeof(Game).Assembly.GetTypes().FirstOrDefault(t => t.FullName == typeName)
                    ?? typeof(Game).Assembly.GetTypes().First(t => t.Name == typeName);
        Object target = Object.FindObjectsOfType(type)[index];
        // Of the overloads, one whose parameter takes the argument is called, a string one last; a
        // pointer event handler with no argument gets a new event, as the event system gives it.
        var calls = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == methodName && m.GetParameters().Length == (argument == null && !IsPointerHandler(m) ? 0 : 1))
            .Select(m => (method: m, arguments: m.GetParameters().Length == 0 ? new object[0]
                : new[] { argument == null ? new PointerEventData(null) : Convert(argument, m.GetParameters()[0].ParameterType) }))
            .Where(call => !call.arguments.Contains(Unconvertible))
            .OrderBy(call => call.method.GetParameters().Any(p => p.ParameterType == typeof(string)));
        var (method, arguments) = calls.First();
        try
        {
            method.Invoke(target, arguments);
        }
        catch (TargetInvocationException exception)
        {
            Debug.LogException(exception.InnerException);
        }
    }

    private static readonly object Unconvertible = new object();

    private static bool IsPointerHandler(MethodInfo method) =>
        method.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType == typeof(PointerEventData);

    private static GameObject SceneObject(string name) => Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(g => g.name == name);

    /// <summary>
    /// A number, text, enum name, or the name of a scene object for a GameObject or component.
    /// </summary>
    private static object Convert(string value, Type type)
    {
        try
        {
            if (type == typeof(GameObject)) return SceneObject(value) ?? Unconvertible;
            if (typeof(Component).IsAssignableFrom(type)) return (object)SceneObject(value)?.GetComponent(type) ?? Unconvertible;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is ArgumentException)
        {
            return Unconvertible;
        }
    }

    /// <summary>
    /// The texts on active objects that changed since the last call, as "name: text" lines.
    /// </summary>
    public static List<string> ChangedTexts()
    {
        var changed = new List<string>();
        foreach (var text in Object.FindObjectsOfType<Graphic>())
        {
            string value = text is TMP_Text meshText ? meshText.text : text is Text plainText ? plainText.text : null;
            if (value != null && value != "" && (!ShownTexts.TryGetValue(text, out var shown) || shown != value))
            {
                ShownTexts[text] = value;
                changed.Add(text.gameObject.name + ": " + value);
            }
        }
        return changed;
    }
}
