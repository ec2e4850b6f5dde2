using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine is one per process: the tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game from its Loader scene in the host, on a fresh engine and its own persistent-data
/// folder, and drives it as the host's input lines do.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        Directory.SetCurrentDirectory(Path.GetTempPath());
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
    }

    protected string Persistent => Path.Combine(Folder, "persistent");

    /// <summary>
    /// A copy of the repository's Assets folder under the test's folder, for jobs that write there.
    /// </summary>
    protected string CopyAssets()
    {
        string source = GameHost.FindAssets(), target = Path.Combine(Folder, "Assets");
        foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(target, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        return target;
    }

    /// <summary>
    /// Loads the Loader scene as a new process would, with the game's statics cleared.
    /// </summary>
    protected void Start(string dataPath = null)
    {
        Game.AnyWindowActive = false;
        Game.LastChoosedWorld = 0;
        HomeController.EnableLastLevelPage = false;
        ScenesController.LastActiveScene = null;
        Localizator.Text = new System.Collections.Generic.Dictionary<string, string>();
        GameHost.Start(Persistent, dataPath);
    }

    protected void Boot(string dataPath = null)
    {
        Start(dataPath);
        GameHost.Boot();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            GameHost.Execute(line);
            GameHost.Settle();
        }
    }

    /// <summary>
    /// Boots and makes a profile named Anna.
    /// </summary>
    protected void ToTitle(string dataPath = null)
    {
        Boot(dataPath);
        Do("PlayerController.CreatePlayer Anna");
    }

    /// <summary>
    /// Boots, makes a profile, picks Casual and opens the Map, then closes its comic.
    /// </summary>
    protected void ToMap(string dataPath = null)
    {
        ToTitle(dataPath);
        Do("TitleController.Play", "TitleController.EnableDifficultyWindow false", "TitleController.Play", "Comics.NextFrame", "Comics.NextFrame");
    }

    /// <summary>
    /// Plays level 1 of world 1 with the given mistakes, to its Finish window.
    /// </summary>
    protected static void PlayLevelOne(int mistakes)
    {
        Do("MapController.LoadMaxOpenLevel", "GameplayController.SelectColor 1");
        for (int i = 0; i < mistakes; i++) Do("Cell[0].OnMouseDown");
        Do("Cell[4].OnMouseDown", "Cell[5].OnMouseDown", "GameplayController.SelectColor 0", "Cell[0].OnMouseDown", "Cell[3].OnMouseDown", "Cell[6].OnMouseDown");
    }

    protected static T Find<T>(int index = 0) where T : Object => Object.FindObjectsOfType<T>()[index];

    protected static string Scene => ScenesController.GetActiveSceneName();

    protected static PlayerData Player => PlayerController.Instance.CurrentPlayerData;

    protected static string State(Animator animator, string name) => animator.GetCurrentAnimatorStateInfo(0).IsName(name) ? name : "not " + name;

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetWindowText(IntPtr window, char[] text, int maxCount);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    private static extern int SystemParametersInfo(int action, int param, byte[] value, int flags);

    protected static string WindowTitle()
    {
        var text = new char[256];
        return new string(text, 0, GetWindowText((IntPtr)1, text, text.Length));
    }

    protected static string DesktopWallpaper()
    {
        var path = new byte[4096];
        SystemParametersInfo(0x73, path.Length, path, 0);
        return System.Text.Encoding.UTF8.GetString(path).TrimEnd('\0');
    }
}
