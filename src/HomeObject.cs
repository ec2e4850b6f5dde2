/*
 * Each instance is one room object that can be bought: it has a shop item with a price and a main
 * object shown in the room. The Enable setter chooses which of the two is visible. HomeController
 * calls Initialize to place the shop item at its slot, and calls Reset after purchases to slide it
 * to a new slot over several frames. Hover handlers preview the room object at half alpha, and
 * EnableAnimation plays a clip chosen from IsHide and the current visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HomeObject : MonoBehaviour
{
  [SerializeField]
  private bool enable;

  [Space]
  [SerializeField]
  private int myIndex;

  [Space]
  [SerializeField]
  private bool isHide;

  [Space]
  [SerializeField]
  private int price;

  [Space]
  [SerializeField]
  private GameObject mainObject;
  [SerializeField]
  private GameObject shopObject;

  [Space]
  [SerializeField]
  private TextMeshProUGUI priceText;

  [Space]
  [SerializeField]
  private Image mainImage;
  [SerializeField]
  private Image shopImage;

  [Space]
  [SerializeField]
  private Animator animator;

  [Space]
  [SerializeField]
  private Vector3 finishPosition;

  /// <summary>
  /// The shop item is visible only while not enabled. A plain object shows its main object once
  /// enabled. A hidden (IsHide) object does the opposite, and only while its Animator is off,
  /// because after EnableAnimation the Animator controls its visibility.
  /// </summary>
  public bool Enable { get { return enable; } set { enable = value;

                                                    if (IsHide)
                                                    {
                                                      if (!Animator.enabled)
                                                      {
                                                        MainObject.SetActive(!enable);
                                                      }

                                                      ShopObject.SetActive(!enable);
                                                    }
                                                    else
                                                    {
                                                      MainObject.SetActive(enable);
                                                      ShopObject.SetActive(!enable);
                                                    }
                                                  }
  }
  public int MyIndex { get { return myIndex; } set { myIndex = value; } }
  public bool IsHide { get { return isHide; } set { isHide = value; } }
  public int Price { get { return price; } set { price = value; } }
  public GameObject MainObject { get { return mainObject; } set { mainObject = value; } }
  public GameObject ShopObject { get { return shopObject; } set { shopObject = value; } }
  public TextMeshProUGUI PriceText { get { return priceText; } set { priceText = value; } }
  public Image MainImage { get { return mainImage; } set { mainImage = value; } }
  public Image ShopImage { get { return shopImage; } set { shopImage = value; } }
  public Animator Animator { get { return animator; } set { animator = value; } }
  public Vector3 FinishPosition { get { return finishPosition; } set { finishPosition = value; } }

  public void Initialize(bool value, int index)
  {
    Enable = value;

    PriceText.text = Price.ToString();

    // Slot position is StartPosition + StepPosition * index. For example, a start of (0,0,0), a
    // step of (200,0,0) and index 2 give (400,0,0).
    FinishPosition = HomeController.Instance.StartPosition + HomeController.Instance.StepPosition * index;
    ShopObject.transform.localPosition = FinishPosition;

    // Images are cached only for unbought objects; Show and MouseExit check MainImage for null to
    // handle the others.
    if (!Enable)
    {
      MainImage = MainObject.GetComponent<Image>();
      // Needs a child named "Image" under the shop item; HomeController copies this sprite into
      // the confirm window.
      ShopImage = ShopObject.transform.Find("Image").GetComponent<Image>();
    }
  }

  public void Open()
  {
    HomeController.Instance.SuggestOpenObject(this);
  }

  public void Reset(bool value, int index)
  {
    Enable = value;

    if (!value)
    {
      // Stops any slide still running so two moves never compete for the position.
      StopAllCoroutines();

      FinishPosition = HomeController.Instance.StartPosition + HomeController.Instance.StepPosition * index;
      // Unlike Initialize, this moves the item toward its slot instead of placing it there.
      StartCoroutine(MoveToFinish());
    }
  }


  public void MouseEnter()
  {
    // The preview appears only after the pointer rests for 0.75 seconds; MouseExit cancels a
    // pending preview.
    Invoke("Show", 0.75f);
  }

  public void MouseExit()
  {
    CancelInvoke("Show");

    if (MainObject.activeInHierarchy)
    {
      if (MainImage != null)
      {
        MainImage.color = new Color(1f, 1f, 1f, 1f);
      }

      // A hidden object's main object stays visible after the preview ends, because the Enable
      // setter shows it while the object is not bought.
      if (!IsHide)
      {
        MainObject.SetActive(false);
      }
    }
  }

  private void Show()
  {
    if (MainImage != null)
    {
      // Half alpha marks the room object as a preview rather than something owned.
      MainImage.color = new Color(1f, 1f, 1f, 0.5f);
    }

    MainObject.SetActive(true);
  }

  public void EnableAnimation()
  {
    // Turning the Animator on also stops the Enable setter from toggling MainObject for hidden
    // objects.
    Animator.enabled = true;

    // The clip depends on whether the object is hidden and whether its main object is on screen,
    // for example during a hover preview.
    if (!IsHide)
    {
      if (MainObject.activeInHierarchy)
      {
        animator.Play("Enable Active Object");
      }
      else
      {
        animator.Play("Enable Object");
      }
    }
    else
    {
      if (MainObject.activeInHierarchy)
      {
        animator.Play("Hide Active Object");
      }
      else
      {
        animator.Play("Hide Object");
      }
    }
  }

  private IEnumerator MoveToFinish()
  {
    while (ShopObject.transform.localPosition != FinishPosition)
    {
      // Moves at most 5 units per frame, so a 200-unit gap takes 40 frames. MoveTowards lands
      // exactly on the target, which ends the loop.
      ShopObject.transform.localPosition = Vector3.MoveTowards(ShopObject.transform.localPosition, FinishPosition, 5f);

      yield return null;
    }
  }
}
