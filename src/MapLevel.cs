/*
 * Drives one level button on the world map. Initialize reads the saved LevelData for the current
 * world and this level id, then picks the button sprite and enables the click collider for open
 * levels. The stars, the localized level name and the level picture are shown only once the level
 * has at least one star. LoadLevel records the chosen world and level in the player data and then
 * loads the gameplay scene.
 */
using System.Collections.Generic;
using TMPro;
using Temp;
using UnityEngine;
using UnityEngine.UI;

public class MapLevel : MonoBehaviour
{
    [Space]
    [SerializeField]
    private int worldId;

    [Space]
    [SerializeField]
    private int id;

    [Space]
    [SerializeField]
    private LevelData levelData;

    [Space]
    [SerializeField]
    private Image mainImage;

    [Space]
    [SerializeField]
    private List<Sprite> levelStatesSprites;

    [Space]
    [SerializeField]
    private GameObject starsMainObject;

    [Space]
    [SerializeField]
    private List<GameObject> starsObjects;

    [Space]
    [SerializeField]
    private GameObject levelImageObject;

    [Space]
    [SerializeField]
    private TextMeshProUGUI levelNameText;

    [Space]
    [SerializeField]
    private TextMeshProUGUI levelNumberText;

    [Space]
    [SerializeField]
    private LocalizationModule localizationModule;

    [Space]
    [SerializeField]
    private BoxCollider2D collider2D;

    public int WorldId
    {
        get => worldId;
        set => worldId = value;
    }

    public int Id
    {
        get => id;
        set => id = value;
    }

    public LevelData LevelData
    {
        get => levelData;
        set => levelData = value;
    }

    public Image MainImage
    {
        get => mainImage;
        set => mainImage = value;
    }

    public List<Sprite> LevelStatesSprites
    {
        get => levelStatesSprites;
        set => levelStatesSprites = value;
    }

    public GameObject StarsMainObject
    {
        get => starsMainObject;
        set => starsMainObject = value;
    }

    public List<GameObject> StarsObjects
    {
        get => starsObjects;
        set => starsObjects = value;
    }

    public GameObject LevelImageObject
    {
        get => levelImageObject;
        set => levelImageObject = value;
    }

    public TextMeshProUGUI LevelNameText
    {
        get => levelNameText;
        set => levelNameText = value;
    }

    public TextMeshProUGUI LevelNumberText
    {
        get => levelNumberText;
        set => levelNumberText = value;
    }

    public LocalizationModule mLocalizationModule
    {
        get => localizationModule;
        set => localizationModule = value;
    }

    public BoxCollider2D Collider2D
    {
        get => collider2D;
        set => collider2D = value;
    }

    public void Initialize()
    {
        // The world comes from Game.LastChoosedWorld and not from the serialized worldId, so every
        // button follows the world the map currently shows.
        WorldId = Game.LastChoosedWorld;
        LevelNumberText.text = Id.ToString();

        LevelData = PlayerController.Instance.GetLevelState(WorldId, Id);
        // Sprite index 0 means open with no stars, 2 means open with stars, and 1 means locked. A
        // level counts as locked when either the level or its world is closed. WorldsData is
        // indexed by WorldId - 1, so world ids start at 1.
        MainImage.sprite = LevelData.IsOpen && PlayerController.Instance.CurrentPlayerData.WorldsData[WorldId - 1].IsOpen ?
                                LevelData.StarsCount == 0 ?
                                    LevelStatesSprites[0] : LevelStatesSprites[2] :
                                    LevelStatesSprites[1];

        StarsMainObject.SetActive(LevelData.IsOpen && LevelData.StarsCount > 0 && PlayerController.Instance.CurrentPlayerData.WorldsData[WorldId - 1].IsOpen);

        LevelNameText.gameObject.SetActive(LevelData.StarsCount > 0);
        if (LevelData.StarsCount > 0)
        {
            // Example: world 2, level 5 gives the key world_2_level_5, which is both stored on the
            // LocalizationModule and resolved here.
            string localizationText = "world_" + WorldId.ToString() + "_level_" + Id.ToString();

            mLocalizationModule.Key = localizationText;
            LevelNameText.text = Localizator.GetText(localizationText);
        }

        LevelImageObject.SetActive(LevelData.StarsCount > 0);
        if (LevelData.StarsCount > 0)
        {
            // ImagesFromResources is indexed by the world id directly but by Id - 1 for the level,
            // so level ids also start at 1.
            LevelImageObject.GetComponent<Image>().sprite = MapController.Instance.ImagesFromResources[WorldId][Id - 1];
        }

        // The collider is left as it is while a tutorial is running, when no TutorialController
        // exists, or when no collider is assigned.
        if (Collider2D != null && TutorialController.Instance != null && !TutorialController.Instance.TutorialIsActive())
        {
            Collider2D.enabled = LevelData.IsOpen;
        }

        // All stars are hidden first and then the first StarsCount are shown. StarsObjects
        // therefore needs at least Game.MaximumStarsCount entries, and StarsCount must not exceed
        // that count.
        for (int i = 0; i < Game.MaximumStarsCount; i++)
        {
            StarsObjects[i].SetActive(false);
        }

        for (int i = 0; i < LevelData.StarsCount; i++)
        {
            StarsObjects[i].SetActive(true);
        }
    }

    public void LoadLevel()
    {
        // Clicks are ignored while any window is open, or when the level or its world is locked,
        // using the same rule as the locked sprite.
        if (!Game.AnyWindowActive && LevelData.IsOpen && PlayerController.Instance.CurrentPlayerData.WorldsData[WorldId - 1].IsOpen)
        {
            AudioController.PlaySound(AudioKey.Hit);

            // The level holder is hidden and the current world and level are written before the
            // asynchronous scene load starts.
            MapController.Instance.LevelHolder.SetActive(false);
            PlayerController.Instance.CurrentPlayerData.CurrentWorld = WorldId;
            PlayerController.Instance.CurrentPlayerData.CurrentLevel = Id;

            ScenesController.LoadSceneAsync(Scenes.Gameplay);
        }
    }
}
