using UnityEngine;

/// <summary>
/// Holds the gameplay settings and the language for the whole game; the profile code reads the
/// counts through the static members, which Initialize fills from the serialized values.
/// </summary>
public class Game : MonoBehaviour
{
    private static GameplaySettings settings;
    private static string language = "English";
    private static int lastChoosedWorld;
    private static bool anyWindowActive;

    [SerializeField]
    private GameplaySettings gameplaySettings;

    /// <summary>
    /// Folder name under Assets/Resources/Localization.
    /// </summary>
    [SerializeField]
    private string languageName = "English";

    public GameplaySettings GameplaySettings { get => gameplaySettings; set => gameplaySettings = value; }
    public string LanguageName { get => languageName; set => languageName = value; }

    public static int WorldsCount => settings.WorldsCount;
    public static int LevelsInWorldCount => settings.LevelsInWorldCount;
    public static int MaximumStarsCount => settings.MaximumStarsCount;
    public static int ComicsCount => settings.ComicsCount;
    public static int DialogsCount => settings.DialogsCount;
    public static int PrecastObjectsCount => settings.PrecastObjectsCount;
    public static int PrecastObjectsPartsCount => settings.PrecastObjectsPartsCount;
    public static int OtherEventsCount => settings.OtherEventsCount;
    public static int TutorialStatesCount => settings.TutorialStatesCount;

    /// <summary>
    /// The world whose levels the map shows; 0 means none is chosen.
    /// </summary>
    public static int LastChoosedWorld { get => lastChoosedWorld; set => lastChoosedWorld = value; }

    /// <summary>
    /// Raised while a window is open; clicks on the map, the board and dialogs are ignored then.
    /// </summary>
    public static bool AnyWindowActive { get => anyWindowActive; set => anyWindowActive = value; }

    public static string Language { get => language; set => language = value; }

    public void Initialize()
    {
        settings = GameplaySettings;
        Language = LanguageName;

        LoaderController.Instance.GameReady = true;
    }
}
