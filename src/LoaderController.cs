/*
 * Boot-scene coordinator. Awake initializes the splash screen, game, strings, player, options,
 * audio and loading screen in a fixed order. Each service reports back by setting its ready flag,
 * and every flag setter calls Ready. The title scene loads only once all six flags are true,
 * whatever order they arrive in.
 */
using UnityEngine;

public class LoaderController : MonoBehaviour
{
  private static LoaderController instance;

  [SerializeField]
  private SplashScreenController splashScreen;
  [SerializeField]
  private bool splashScreenReady;

  [SerializeField]
  private Game game;
  [SerializeField]
  private bool gameReady;

  [SerializeField]
  private PlayerController playerController;
  [SerializeField]
  private bool playerReady;

  [SerializeField]
  private Options options;
  [SerializeField]
  private bool optionsReady;

  [SerializeField]
  private AudioController audio;
  [SerializeField]
  private bool audioReady;

  [SerializeField]
  private LoadingScreen loadingScreen;
  [SerializeField]
  private bool loadingScreenReady;

  public static LoaderController Instance { get { return instance; } set { instance = value; } }
  /// <summary>
  /// Each setter calls Ready, so the last service to report finishing triggers the scene load.
  /// </summary>
  public bool SplashScreenReady { get { return splashScreenReady; } set { splashScreenReady = value; Ready(); } }
  public bool GameReady { get { return gameReady; } set { gameReady = value; Ready(); } }
  public bool PlayerReady { get { return playerReady; } set { playerReady = value; Ready(); } }
  public bool OptionsReady { get { return optionsReady; } set { optionsReady = value; Ready(); } }
  public bool AudioReady { get { return audioReady; } set { audioReady = value; Ready(); } }
  public bool LoadingScreenReady { get { return loadingScreenReady; } set { loadingScreenReady = value; Ready(); } }

  private void Awake()
  {
    Instance = this;

    // A service that reports ready synchronously inside Initialize calls Ready while the others
    // are still false, which has no effect.
    // The strings are read once Game has set the language and before Options shows any of them.
    splashScreen.Initialize();
    game.Initialize();
    Localizator.Initialize();
    playerController.Initialize();
    options.Initialize();
    audio.Initialize();
    loadingScreen.Initialize();
  }

  private void Ready()
  {
    // All six flags must be true; five of six does nothing.
    if (SplashScreenReady && GameReady && PlayerReady && OptionsReady && AudioReady && LoadingScreenReady)
    {
      ScenesController.LoadSceneAsync(Scenes.Title);
    }
  }
}
