/*
 * Holds one player profile's saved state. This covers audio and display options, difficulty, the
 * selected texture, per-world level progress, current world and level, currency, and lists of
 * achieved flags for comics, dialogs, precast objects and their parts, other events and tutorials.
 * The list fields are given empty lists at construction, so a new profile starts with nothing
 * achieved instead of null lists. The current world and level setters keep the position inside the
 * game's bounds.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    #region PROPERTIES

    #region Public

    [SerializeField] private string name;

    [Space]
    [SerializeField] private bool isSelected;

    [Space]
    [Header("Options")]
    [SerializeField] private float musicVolume;
    [SerializeField] private float soundVolume;
    [SerializeField] private bool isFullscreen;
    [SerializeField] private bool isCustomCursor;
    [SerializeField] private Difficulty difficultyMode;
    [SerializeField] private int selectedTextureIndex;

    [Space]
    [Header("Worlds")]
    [SerializeField] private List<WorldData> worldsData = new List<WorldData>();

    [Space]
    [Header("Player Parameters")]
    [SerializeField] private int currentWorld;
    [SerializeField] private int currentLevel;

    [SerializeField] private bool isTutorialActive;

    [SerializeField] private int currencyQuantity;

    [Space]
    [Header("Comics Parameters")]
    [SerializeField] private List<AchievedObject> comicsStates = new List<AchievedObject>();

    [Space]
    [Header("Dialogs")]
    [SerializeField] private List<AchievedObject> dialogsShowedStates = new List<AchievedObject>();

    [Space]
    [Header("Precast Objects Parameters")]
    [SerializeField] private List<AchievedObject> precastObjectsStates = new List<AchievedObject>();
    [Space]
    [SerializeField] private List<AchievedObject> precastObjectsPartsStates = new List<AchievedObject>();

    [Space]
    [Header("Other Events")]
    [SerializeField] private List<AchievedObject> otherEvents = new List<AchievedObject>();

    [Space]
    [Header("Tutorial Parameters")]
    [SerializeField] private List<AchievedObject> tutorialStates = new List<AchievedObject>();

    public string Name { get => name; set => name = value; }
    public bool IsSelected { get => isSelected; set => isSelected = value; }
    public List<WorldData> WorldsData { get => worldsData; set => worldsData = value; }
    public float MusicVolume { get => musicVolume; set => musicVolume = value; }
    public float SoundVolume { get => soundVolume; set => soundVolume = value; }
    public bool IsFullscreen { get => isFullscreen; set => isFullscreen = value; }
    public bool IsCustomCursor { get => isCustomCursor; set => isCustomCursor = value; }
    public Difficulty DifficultyMode { get => difficultyMode; set => difficultyMode = value; }
    public int SelectedTextureIndex { get => selectedTextureIndex; set => selectedTextureIndex = value; }

    /// <summary>
    /// The setter clamps the world to the range 1 to Game.WorldsCount. With 5 worlds, setting 7
    /// stores 5 and setting 0 stores 1.
    /// </summary>
    public int CurrentWorld
    {
        get => currentWorld; 
        set 
        {
            currentWorld = value; 
            if(currentWorld > Game.WorldsCount)
            {
                currentWorld = Game.WorldsCount;
            }
            if (currentWorld < 1)
            {
                currentWorld = 1;
            }
        }
    }
    /// <summary>
    /// A value above Game.LevelsInWorldCount rolls over to level 1 of the next world, and that
    /// world number is then clamped. With 10 levels per world, setting 11 in world 2 gives world 3,
    /// level 1. Setting 25 gives the same result, because only one rollover happens. In the last
    /// world the world stays the same and the level becomes 1. Values below 1 are stored as given.
    /// </summary>
    public int CurrentLevel
    {
        get => currentLevel; 
        set 
        { 
            currentLevel = value;
            if (currentLevel > Game.LevelsInWorldCount)
            {   
                CurrentWorld++;
                currentLevel = 1;
            }
        }
    }

    public bool IsTutorialActive { get => isTutorialActive; set => isTutorialActive = value; }
    public int CurrencyQuantity { get => currencyQuantity; set => currencyQuantity = value; }
    public List<AchievedObject> ComicsStates { get => comicsStates; set => comicsStates = value; }
    public List<AchievedObject> DialogsShowedStates { get => dialogsShowedStates; set => dialogsShowedStates = value; }
    public List<AchievedObject> PrecastObjectsStates { get => precastObjectsStates; set => precastObjectsStates = value; }
    public List<AchievedObject> PrecastObjectsPartsStates { get => precastObjectsPartsStates; set => precastObjectsPartsStates = value; }
    public List<AchievedObject> OtherEvents { get => otherEvents; set => otherEvents = value; }
    public List<AchievedObject> TutorialStates { get => tutorialStates; set => tutorialStates = value; }

    #endregion

    #endregion
}
