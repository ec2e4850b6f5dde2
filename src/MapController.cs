/*
 * Drives the level map. It caches level preview sprites for each world, shows the chosen world's
 * name and level tiles, and turns to the page that holds the highest open level. SetWorldId is the
 * main entry point: it records Game.LastChoosedWorld, which Start and EnableLevelHolder also use
 * to decide whether the level holder shows, and reinitializes every MapLevel. The remaining
 * methods pass player actions (loading a level, opening worlds, recording events) on to
 * PlayerController and ScenesController.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class MapController : MonoBehaviour
{
  private static MapController instance;

  [Space]
  [SerializeField]
  private List<MapLevel> levels;
  [Space]
  [SerializeField]
  private GameObject levelHolder;
  [Space]
  [SerializeField]
  private TMP_Text worldNameText;
  [Space]
  [SerializeField]
  private GameObject continueButton;
  [Space]
  [SerializeField]
  private PagesSwitcher pagesSwitcher;
  [Space]
  [SerializeField]
  private int countLvlsInPage;

  [SerializeField]
  private BackgroundController bakcgroundImage;
  [Space]
  [SerializeField]
  private List<MapEvent> mapEvents;

  /// <summary>
  /// Keyed by world number from 1; list index j-1 holds level j's preview, or null when the asset
  /// is missing.
  /// </summary>
  private Dictionary<int, List<Sprite>> imagesFromResources = new Dictionary<int, List<Sprite>>();

  public static MapController Instance { get { return instance; } set { instance = value; } }

  public List<MapLevel> Levels { get { return levels; } set { levels = value; } }
  public GameObject LevelHolder { get { return levelHolder; } set { levelHolder = value; } }
  public TMP_Text WorldNameText { get { return worldNameText; } set { worldNameText = value; } }
  public GameObject ContinueButton { get { return continueButton; } set { continueButton = value; } }
  public PagesSwitcher PageSwitcher { get { return pagesSwitcher; } set { pagesSwitcher = value; } }
  public int CountLvlsInPage { get { return countLvlsInPage; } set { countLvlsInPage = value; } }
  public BackgroundController BackgroundImage { get { return bakcgroundImage; } set { bakcgroundImage = value; } }
  public List<MapEvent> MapEvents { get { return mapEvents; } set { mapEvents = value; } }
  public Dictionary<int, List<Sprite>> ImagesFromResources { get { return imagesFromResources; } set { imagesFromResources = value; } }

  private void Awake()
  {
    Instance = this;

    LoadImagesFromResources();
  }

  private void Start()
  {
    // A world value of 0 means no world is chosen; EnableLevelHolder sets it to 0 when the holder
    // is closed.
    var showLevelPreview = Game.LastChoosedWorld > 0;

    LevelHolder.SetActive(showLevelPreview);

    if (showLevelPreview)
    {
      SetWorldId(Game.LastChoosedWorld);
    }

    if (PlayerController.Instance != null)
    {
      var tutorialState = PlayerController.Instance.GetTutorialStates(1).Achieved;
    }

    // Each one-time map event fires here once its level has stars.
    for (int i = 0; i < MapEvents.Count; i++)
    {
      MapEvents[i].Intialize();
    }

    // Called after the map events so dialogs start once event states are settled.
    DialogsController.Instance.Initialize();
  }

  public void SetActualPageLastChoosedWorld(int worldID)
  {
    var maxOpenLevel = PlayerController.Instance.GetMaxOpenLevel(worldID);

    if (maxOpenLevel == null)
    {
      return;
    }

    // Finds the first page whose last level number reaches the max open level. With 8 levels per
    // page and max level 11: page 1 covers up to 8 (no), page 2 covers up to 16 (yes), so
    // CurrentPage becomes 1. If no page fits, the page stays as it was.
    for (int i = 1; i <= PageSwitcher.MaxPages; i++)
    {
      if (maxOpenLevel.Id <= i * CountLvlsInPage)
      {
        PageSwitcher.CurrentPage = i - 1;

        PageSwitcher.SetPageStatic();

        break;
      }
    }
  }

  public void LoadMaxOpenLevel()
  {
    var maxOpenLevel = PlayerController.Instance.GetMaxOpenLevel();
    var maxOpenWorld = PlayerController.Instance.GetMaxOpenWorld();

    if (maxOpenWorld == null)
    {
      return;
    }

    if (maxOpenLevel != null)
    {
      Game.LastChoosedWorld = maxOpenWorld.Id;

      SetWorldId(Game.LastChoosedWorld);

      // Level Ids start at 1, so level Id n is at Levels[n-1].
      Levels[maxOpenLevel.Id - 1].LoadLevel();
    }
  }

  private void LoadImagesFromResources()
  {
    var worldsCount = Game.WorldsCount;
    var levelsInWorldCount = Game.LevelsInWorldCount;

    Sprite sprite = null;

    for (int i = 1; i <= worldsCount; i++)
    {
      // Add throws on a duplicate key, so this must run once per instance, which Awake ensures.
      ImagesFromResources.Add(i, new List<Sprite>());

      for (int j = 1; j <= levelsInWorldCount; j++)
      {
        sprite = Resources.Load<Sprite>("Level Preview/World " + i + "/Level " + j);

        // Null sprites are added too, so each level keeps its position in the list.
        ImagesFromResources[i].Add(sprite);
      }
    }
  }

  public void SetWorldId(int WorldId)
  {
    // Set first, because each MapLevel.Initialize and the localization key read the chosen world.
    Game.LastChoosedWorld = WorldId;

    WorldNameText.text = Localizator.GetText("world_" + Game.LastChoosedWorld + "_name");

    for (int i = 0; i < Levels.Count; i++)
    {
      Levels[i].Initialize();
    }

    SetActualPageLastChoosedWorld(WorldId);
  }

  public void EnableLevelHolder(bool value)
  {
    // Clicks are ignored while any window, such as pause, is open.
    if (Game.AnyWindowActive)
    {
      return;
    }

    if (!value)
    {
      Game.LastChoosedWorld = 0;
    }

    LevelHolder.SetActive(value);
  }

  public void EnableOptions()
  {
    Options.Instance.EnableOptionsWindow(true);
  }

  public void BackToTitle()
  {
    ScenesController.LoadSceneAsync(Scenes.Title);
  }

  public void ReloadScene()
  {
    ScenesController.LoadScene(SceneManager.GetActiveScene().name);
  }

  public void AchievedOtherEvent(int id)
  {
    PlayerController.Instance.SetOtherEventState(id, true);
  }

  public void OpenWorld(int worldId)
  {
    PlayerController.Instance.SetWorldState(worldId, true);
  }
}
