/*
 * A world tile in the world picker. On Awake it counts itself open when its number is at most the
 * highest open world's Id, then shows either its name or its lock objects. Only open tiles react
 * to hover, and clicking an open tile sets CurrentWorld and switches HomeController to level
 * select.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class WorldWindowSelect : WindowSelect
{
  [SerializeField]
  private int worldNumber;
  [SerializeField]
  private bool open;
  [SerializeField]
  private TextMeshProUGUI worldNameText;
  [SerializeField]
  private List<GameObject> lockObjects;

  public int WorldNumber { get { return worldNumber; } set { worldNumber = value; } }
  public bool Open { get { return open; } set { open = value; } }
  public TextMeshProUGUI WorldNameText { get { return worldNameText; } set { worldNameText = value; } }
  public List<GameObject> LockObjects { get { return lockObjects; } set { lockObjects = value; } }

  private void Awake()
  {
    // For example, if the highest open world has Id 2, worlds 1 and 2 are open and world 3 stays
    // locked. This requires PlayerController to be ready before this object wakes.
    Open = PlayerController.Instance.GetMaxOpenWorld().Id >= WorldNumber;
    Initialize(Open);
  }


  private void OnDisable()
  {
    // Resets any hover enlargement so the tile is back at normal size when the picker reopens.
    gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
  }

  public void Initialize(bool value)
  {
    for (int i = 0; i < LockObjects.Count; i++)
    {
      LockObjects[i].SetActive(!value);
    }

    WorldNameText.text = Localizator.GetText("world_" + WorldNumber + "_name");

    WorldNameText.gameObject.SetActive(value);
  }

  private void OnMouseEnter()
  {
    if (!Game.AnyWindowActive && Open)
    {
      StartCoroutine(Scale());
    }
  }

  private void OnMouseExit()
  {
    if (Open)
    {
      StartCoroutine(Normalize());
    }
  }

  private void OnMouseUp()
  {
    if (!Game.AnyWindowActive && Open)
    {
      AudioController.PlaySound(AudioKey.Hit);

      // Set before EnableLevelSelect, which reads CurrentWorld for the title and the map's levels.
      PlayerController.Instance.CurrentPlayerData.CurrentWorld = WorldNumber;

      HomeController.Instance.EnableLevelSelect(true);
    }
  }
}
