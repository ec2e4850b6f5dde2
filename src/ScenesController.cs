/*
 * Static scene helpers. LoadScene records the current scene in LastActiveScene and then loads
 * synchronously. LoadSceneAsync hands the load to the LoadingScreen registered by
 * LoadingScreen.Initialize, which also records the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesController : MonoBehaviour
{
    private static string lastActiveScene;
    private static LoadingScreen loadingScreen;

    public static string LastActiveScene { get => lastActiveScene; set => lastActiveScene = value; }
    public static LoadingScreen LoadingScreen { get => loadingScreen; set => loadingScreen = value; }

    public static string GetActiveSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static bool isActiveScene(string value)
    {
        return GetActiveSceneName() == value;
    }

    public static void LoadScene(string value)
    {
        LastActiveScene = GetActiveSceneName();
        SceneManager.LoadScene(value);
    }

    public static void LoadSceneAsync(string value)
    {
        // LoadingScreen stays null until LoadingScreen.Initialize has run.
        LoadingScreen.Load(value);
    }
}
