/*
 * Runs the home screen: a shop of buyable room objects, the coin counter and the world and level
 * pickers. Awake lays out each HomeObject from the saved states in PrecastObjectsStates, matching
 * list index to list index. SuggestOpenObject stores the clicked object and shows the confirm
 * window, and OpenObject then charges for it and calls ResetObjects. ResetObjects slides the
 * remaining shop items into their new slots and animates newly bought ones into the room.
 * EnableLevelSelect shows the level pages for the world held in CurrentPlayerData.CurrentWorld and
 * hides the world picker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class HomeController : MonoBehaviour
{
  /// <summary>
  /// Set in Awake; HomeObject reads StartPosition and StepPosition through it when it places
  /// itself.
  /// </summary>
  private static HomeController instance;
  /// <summary>
  /// One-shot request, read and cleared in Awake, to open level select on its last page.
  /// </summary>
  private static bool enableLastLevelPage;

  [SerializeField]
  private TextMeshProUGUI coinsText;
  [SerializeField]
  private List<HomeObject> objects;
  [SerializeField]
  private Vector3 startPosition;
  [SerializeField]
  private Vector3 stepPosition;
  [SerializeField]
  private GameObject noCoinsWindow;
  [SerializeField]
  private GameObject wantToBuyWindow;
  [SerializeField]
  private Image wantToBuyObjectImage;
  [SerializeField]
  private GameObject worldSelectObject;
  [SerializeField]
  private TextMeshProUGUI worldSelecedNameText;
  [SerializeField]
  private GameObject levelSelectObject;
  [SerializeField]
  private PagesSwitcher levelPageSwitcher;
  [SerializeField]
  private PagesSwitcher shopPageSwitcher;
  [SerializeField]
  private GameObject shopPage;
  [SerializeField]
  private GameObject shopMainObject;

  /// <summary>
  /// Set by SuggestOpenObject and read by OpenObject, so a purchase always applies to the last
  /// object offered.
  /// </summary>
  [HideInInspector]
  private HomeObject currentObjectToBuy;

  public static HomeController Instance { get { return instance; } set { instance = value; } }
  public static bool EnableLastLevelPage { get { return enableLastLevelPage; } set { enableLastLevelPage = value; } }

  public TextMeshProUGUI CoinsText { get { return coinsText; } set { coinsText = value; } }
  public List<HomeObject> Objects { get { return objects; } set { objects = value; } }
  public Vector3 StartPosition { get { return startPosition; } set { startPosition = value; } }
  public Vector3 StepPosition { get { return stepPosition; } set { stepPosition = value; } }
  public GameObject NoCoinsWindow { get { return noCoinsWindow; } set { noCoinsWindow = value; } }
  public GameObject WantToBuyWindow { get { return wantToBuyWindow; } set { wantToBuyWindow = value; } }
  public Image WantToBuyObjectImage { get { return wantToBuyObjectImage; } set { wantToBuyObjectImage = value; } }
  public GameObject WorldSelectObject { get { return worldSelectObject; } set { worldSelectObject = value; } }
  public TextMeshProUGUI WorldSelectedNameText { get { return worldSelecedNameText; } set { worldSelecedNameText = value; } }
  public GameObject LevelSelectObject { get { return levelSelectObject; } set { levelSelectObject = value; } }
  public PagesSwitcher LevelPageSwitcher { get { return levelPageSwitcher; } set { levelPageSwitcher = value; } }
  public PagesSwitcher ShopPageSwithcer { get { return shopPageSwitcher; } set { shopPageSwitcher = value; } }
  public GameObject ShopPage { get { return shopPage; } set { shopPage = value; } }
  public GameObject ShopMainObject { get { return shopMainObject; } set { shopMainObject = value; } }

  public HomeObject CurrentObjectToBuy { get { return currentObjectToBuy; } set { currentObjectToBuy = value; } }

  private void Awake()
  {
    // Assigned before LoadObjects, because each HomeObject.Initialize reads positions through
    // Instance.
    Instance = this;

    // Reset before LoadObjects, which calls SetPage with this page when any object is still for
    // sale.
    ShopPageSwithcer.CurrentPage = 0;

    LoadObjects();
    ResetCoinsText();

    // When returning from gameplay, the level picker opens directly instead of the world picker.
    if (ScenesController.LastActiveScene == Scenes.Gameplay)
    {
      EnableLevelSelect(true);

      if (EnableLastLevelPage)
      {
        // Runs after EnableLevelSelect because that call resets the level page, which would
        // otherwise undo this jump.
        LevelPageSwitcher.LastPage();

        EnableLastLevelPage = false;
      }
    }
  }

  public void LoadObjects()
  {
    // Shop slot counter: only unbought objects take slots. For states [bought, unbought, bought,
    // unbought], Objects[1] gets slot 0, Objects[3] gets slot 1, and count ends at 2.
    var count = 0;

    for (int i = 0; i < PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates.Count; i++)
    {
      if (!PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates[i].Achieved)
      {
        Objects[i].Initialize(PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates[i].Achieved, count);
        count++;
      }
      else
      {
        // Bought objects get slot -1; their shop item is hidden because Enable is true.
        Objects[i].Initialize(PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates[i].Achieved, -1);
      }
    }

    if (count > 0)
    {
      // For example, 5 unbought objects give MaxPages 2.
      ShopPageSwithcer.MaxPages = count - 3;
      ShopPageSwithcer.SetPage();
    }
    else
    {
      // With nothing left to buy, the whole shop is hidden.
      ShopMainObject.SetActive(false);
    }
  }

  public void ResetObjects()
  {
    var count = 0;

    for (int i = 0; i < PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates.Count; i++)
    {
      if (!PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates[i].Achieved)
      {
        Objects[i].Reset(PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates[i].Achieved, count);
        count++;
      }
      else
      {
        // Checked before Initialize, which sets Enable to true; this way only objects bought since
        // the last refresh play the animation and sound.
        if (!Objects[i].Enable)
        {
          Objects[i].EnableAnimation();
          AudioController.PlaySound(AudioKey.EnableObject);
        }

        Objects[i].Initialize(PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates[i].Achieved, -1);
      }
    }

    if (count > 0)
    {
      ShopPageSwithcer.MaxPages = count - 3;

      // Clamps the page when purchases shrink MaxPages. For example, if CurrentPage is 2 and
      // MaxPages drops to 2, the page becomes 1.
      if (ShopPageSwithcer.CurrentPage > ShopPageSwithcer.MaxPages - 1)
      {
        ShopPageSwithcer.CurrentPage = ShopPageSwithcer.MaxPages - 1;
        ShopPageSwithcer.SetPage();
      }
    }
    else
    {
      ShopMainObject.SetActive(false);
    }
  }

  public void SuggestOpenObject(HomeObject value)
  {
    CurrentObjectToBuy = value;

    WantToBuyObjectImage.sprite = value.ShopImage.sprite;

    EnableWantToBuyWindow(true);
  }

  public void OpenObject()
  {
    // An exact balance is enough: 100 coins buys a 100-coin object and leaves 0.
    if (PlayerController.Instance.CurrentPlayerData.CurrencyQuantity >= CurrentObjectToBuy.Price)
    {
      // The object is recorded as bought at its index before RemoveCurrency saves, so the purchase
      // is saved with the price and ResetObjects moves it from the shop into the room.
      PlayerController.Instance.CurrentPlayerData.PrecastObjectsStates[CurrentObjectToBuy.MyIndex].Achieved = true;
      PlayerController.Instance.RemoveCurrency(CurrentObjectToBuy.Price);

      // Runs after the state change so the bought object leaves the shop and the others close the
      // gap.
      ResetObjects();
      ResetCoinsText();

      EnableWantToBuyWindow(false);
    }
    else
    {
      EnableWantToBuyWindow(false);
      EnableNoCoinsWindow(true);
    }
  }

  /// <summary>
  /// Refreshes the shop layout and coin count from the saved states without buying anything.
  /// </summary>
  public void OpenObject(int index)
  {
    ResetObjects();
    ResetCoinsText();
  }

  public void ResetCoinsText()
  {
    CoinsText.text = PlayerController.Instance.CurrentPlayerData.CurrencyQuantity.ToString();
  }

  public void EnableOptions()
  {
    Options.Instance.EnableOptionsWindow(true);
  }

  public void EnableNoCoinsWindow(bool value)
  {
    NoCoinsWindow.SetActive(value);
  }

  public void EnableWantToBuyWindow(bool value)
  {
    WantToBuyWindow.SetActive(value);
  }

  public void EnableWorldSelect(bool value)
  {
    WorldSelectObject.SetActive(value);
  }

  public void EnableLevelSelect(bool value)
  {
    if (value)
    {
      // Builds keys such as "world_2_name" from the world number.
      WorldSelectedNameText.text = Localizator.GetText("world_" + PlayerController.Instance.CurrentPlayerData.CurrentWorld + "_name");

      // The map's levels load the named world, so the level tiles show its saved state.
      MapController.Instance.SetWorldId(PlayerController.Instance.CurrentPlayerData.CurrentWorld);
    }

    LevelSelectObject.SetActive(value);

    // Runs whether the picker is opened or closed.
    LevelPageSwitcher.ResetPage();

    // The world picker and the level picker are always shown opposite each other.
    WorldSelectObject.SetActive(!value);
  }

  public void BackToTitle()
  {
    ScenesController.LoadSceneAsync(Scenes.Title);
  }
}
