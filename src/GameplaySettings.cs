using UnityEngine;

/// <summary>
/// PlayerController reads these counts through Game, and they size every new profile.
/// </summary>
[CreateAssetMenu(fileName = "GameplaySettings", menuName = "Settings")]
public class GameplaySettings : ScriptableObject
{
    /// <summary>
    /// Количество миров.
    /// </summary>
    [SerializeField]
    private int worldsCount;

    /// <summary>
    /// Количество уровней.
    /// </summary>
    [SerializeField]
    private int levelsCount;

    /// <summary>
    /// Количество уровней в мире.
    /// </summary>
    [SerializeField]
    private int levelsInWorldCount;

    /// <summary>
    /// Максимальное количество звёзд на уровне.
    /// </summary>
    [SerializeField]
    private int maximumStarsCount;

    /// <summary>
    /// Количество комиксов.
    /// </summary>
    [SerializeField]
    private int comicsCount;

    /// <summary>
    /// Количество диалогов.
    /// </summary>
    [SerializeField]
    private int dialogsCount;

    /// <summary>
    /// Количество предметов.
    /// </summary>
    [SerializeField]
    private int precastObjectsCount;

    /// <summary>
    /// Количество частей предметов.
    /// </summary>
    [SerializeField]
    private int precastObjectsPartsCount;

    /// <summary>
    /// Количество побочных событий.
    /// </summary>
    [SerializeField]
    private int otherEventsCount;

    /// <summary>
    /// Количество состояний обучения.
    /// </summary>
    [SerializeField]
    private int tutorialStatesCount;



    /// <summary>
    /// Changing these counts does not resize profiles that were already saved. Lookups for ids
    /// beyond an old profile's lists return null or do nothing.
    /// </summary>
    public int WorldsCount { get => worldsCount; set => worldsCount = value; }
    public int LevelsCount { get => levelsCount; set => levelsCount = value; }
    /// <summary>
    /// GetMaxOpenBack and GetCurrentBack split each world at LevelsInWorldCount / 2, so this value
    /// should be at least 2.
    /// </summary>
    public int LevelsInWorldCount { get => levelsInWorldCount; set => levelsInWorldCount = value; }
    public int MaximumStarsCount { get => maximumStarsCount; set => maximumStarsCount = value; }
    public int ComicsCount { get => comicsCount; set => comicsCount = value; }
    public int DialogsCount { get => dialogsCount; set => dialogsCount = value; }
    public int PrecastObjectsCount { get => precastObjectsCount; set => precastObjectsCount = value; }
    public int PrecastObjectsPartsCount { get => precastObjectsPartsCount; set => precastObjectsPartsCount = value; }
    public int OtherEventsCount { get => otherEventsCount; set => otherEventsCount = value; }
    public int TutorialStatesCount { get => tutorialStatesCount; set => tutorialStatesCount = value; }
}
