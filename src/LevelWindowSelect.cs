/*
 * A level tile on the level-select page. It shows a lock, a question mark, or the level's preview
 * image, name and earned stars, based on its MapLevel's LevelData. The tile refreshes itself each
 * time it is enabled and inherits its hover scaling from WindowSelect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelWindowSelect : WindowSelect
{
  [SerializeField]
  private MapLevel mapLevel;
  [SerializeField]
  private TextMeshProUGUI levelNumberText;
  [SerializeField]
  private Image levelImage;
  [SerializeField]
  private GameObject levelImageObject;
  [SerializeField]
  private GameObject questionIconObject;
  [SerializeField]
  private GameObject lockIconObject;
  [SerializeField]
  private List<GameObject> starsObject;
  [SerializeField]
  private TextMeshProUGUI levelNameText;

  public MapLevel MapLevel { get { return mapLevel; } set { mapLevel = value; } }
  public TextMeshProUGUI LevelNumberText { get { return levelNumberText; } set { levelNumberText = value; } }
  public Image LevelImage { get { return levelImage; } set { levelImage = value; } }
  public GameObject LevelImageObject { get { return levelImageObject; } set { levelImageObject = value; } }
  public GameObject QuestionIconObject { get { return questionIconObject; } set { questionIconObject = value; } }
  public GameObject LockIconObject { get { return lockIconObject; } set { lockIconObject = value; } }
  public List<GameObject> StarsObject { get { return starsObject; } set { starsObject = value; } }
  public TextMeshProUGUI LevelNameText { get { return levelNameText; } set { levelNameText = value; } }

  /// <summary>
  /// The tile shows its map level's saved state each time level select opens.
  /// </summary>
  private void OnEnable()
  {
    Initialize(MapLevel);
  }

  public void Initialize(MapLevel mapLevel)
  {
    MapLevel = mapLevel;

    LevelNumberText.text = MapLevel.Id.ToString();

    // Every indicator is hidden first, so a reused tile never keeps icons from a level it showed
    // before.
    LevelImageObject.SetActive(false);

    for (int i = 0; i < StarsObject.Count; i++)
    {
      StarsObject[i].SetActive(false);
    }

    LockIconObject.SetActive(false);

    LevelNameText.gameObject.SetActive(false);

    QuestionIconObject.SetActive(false);

    // Loads a sprite by path, such as "Level Preview/World 1/Level 3"; Resources.Load yields null
    // when no such asset exists.
    LevelImageObject.GetComponent<Image>().sprite = Resources.Load("Level Preview/World " + MapLevel.WorldId + "/Level " + MapLevel.Id, typeof(Sprite)) as Sprite;

    LevelNameText.text = Localizator.GetText("world_" + MapLevel.WorldId + "_level_" + MapLevel.Id);

    // Shows the lock if the level is closed, the question mark if it is open with no stars, and
    // the preview, name and stars if it has any stars.
    if (MapLevel.LevelData.IsOpen)
    {
      if (MapLevel.LevelData.StarsCount > 0)
      {
        LevelImageObject.SetActive(true);
        LevelNameText.gameObject.SetActive(true);

        // Turns on the first StarsCount star objects; StarsCount must not exceed the number of
        // entries in StarsObject.
        for (int i = 0; i < MapLevel.LevelData.StarsCount; i++)
        {
          StarsObject[i].SetActive(true);
        }
      }
      else
      {
        QuestionIconObject.SetActive(true);
      }
    }
    else
    {
      LockIconObject.SetActive(true);
      LevelNameText.gameObject.SetActive(false);
    }
  }

  public void SetActive(bool value)
  {
    gameObject.SetActive(value);
  }
}
