/*
 * Persistent overlay that loads a scene asynchronously with activation held back, animates a fill
 * image, and then releases activation. Initialize must run first: it registers this object with
 * ScenesController and keeps it alive across scene changes. Later, Load starts a load, Update
 * waits for both the load and the animation time, and Activate lets the scene switch. The
 * sceneLoaded callback then hides the overlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    private AsyncOperation asyncLoading;
    [SerializeField] private float animationTime = 2.50f;
    [SerializeField] private float destroyTime = 0.25f;
    [SerializeField] private bool loading = false;
    [SerializeField] private Image progressImage = null;

    public AsyncOperation AsyncLoading { get => asyncLoading; set => asyncLoading = value; }
    public float AnimationTime { get => animationTime; set => animationTime = value; }
    public float DestroyTime { get => destroyTime; set => destroyTime = value; }
    public bool Loading { get => loading; set => loading = value; }
    public Image ProgressImage { get => progressImage; set => progressImage = value; }

    public void Initialize()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;

        ScenesController.LoadingScreen = this;
        DontDestroyOnLoad(gameObject);

        LoaderController.Instance.LoadingScreenReady = true;
    }

    private void Update()
    {
        if (AnimationTime > 0)
        {
            // Image clamps fillAmount to the range 0 to 1, so with AnimationTime 2.5 the bar is
            // full after one second and stays full for the remaining time.
            ProgressImage.fillAmount += Time.deltaTime;
            AnimationTime -= Time.deltaTime;
        }
        else
        {
            // While activation is held back, Unity reports progress no higher than 0.9, so
            // reaching 0.9 means the load is done.
            if(AsyncLoading.progress >= 0.9f && Loading)
                Invoke(nameof(Activate), DestroyTime);
        }
    }

    public void Load(string value = null)
    {
        // Calls made while a load is still running are ignored.
        if (!Loading)
        {
            Loading = true;

            ProgressImage.fillAmount = 0;
            gameObject.SetActive(true);

            AsyncLoading = SceneManager.LoadSceneAsync(value);
            AsyncLoading.allowSceneActivation = false;

            ScenesController.LastActiveScene = ScenesController.GetActiveSceneName();
        }
    }

    private void Activate()
    {
        // The next load animates for 1.5 seconds rather than the serialized starting value.
        AnimationTime = 1.50f;
        AsyncLoading.allowSceneActivation = true;

        Loading = false;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        gameObject.SetActive(false);

        Resources.UnloadUnusedAssets();
    }
}
