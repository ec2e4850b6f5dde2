/*
 * Decides which comic prefab to spawn from a list of per-comic rules, and places the spawned
 * instance under a parent object. A rule matches only when its world and level equal the player's
 * furthest open world and the chosen level in it, that world is open, and the comic is not yet
 * achieved. Awake and ShowComics spawn at most one comic: the first matching auto-enabled rule in
 * list order. EnableComicsWithId spawns a comic by id alone.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable] 
public class ComicsSettings
{
    [SerializeField] private int id;
    [SerializeField] private int world;
    [SerializeField] private int level;

    [SerializeField] private bool autoEnable;
    [SerializeField] private bool afterCompleteLevel;

    [SerializeField] private GameObject mainObject;

    public int Id { get => id; set => id = value; }
    public int World { get => world; set => world = value; }
    public int Level { get => level; set => level = value; }
    public bool AutoEnable { get => autoEnable; set => autoEnable = value; }
    public bool AfterCompleteLevel { get => afterCompleteLevel; set => afterCompleteLevel = value; }
    public GameObject MainObject { get => mainObject; set => mainObject = value; }
    
    public bool Enable()
    {
        WorldData worldData =  PlayerController.Instance.GetMaxOpenWorld();
        // With AfterCompleteLevel set, the level compared is the highest completed one, looked up
        // with the world's Id minus one. Otherwise it is the highest open level.
        LevelData levelData = AfterCompleteLevel ? PlayerController.Instance.GetMaxCompleteLevelInWorld(worldData.Id - 1) : PlayerController.Instance.GetMaxOpenLevel();
        // A null level returns false before any level fields are read.
        return levelData != null && World == worldData.Id && Level == levelData.Id && worldData.IsOpen && !PlayerController.Instance.GetComicsState(Id).Achieved;
    }
}

public class ComicsController : MonoBehaviour
{
    #region PROPERTIES

    #region Public

    [SerializeField] private List<ComicsSettings> comicsSettings;
    [SerializeField] private GameObject parent;

    public List<ComicsSettings> ComicsSettings { get => comicsSettings; set => comicsSettings = value; }
    public GameObject Parent { get => parent; set => parent = value; }
    #endregion

    #endregion

    #region UNITY EVENTS

    /// <summary>
    /// List order sets priority, because the loop stops after the first rule that passes both
    /// checks.
    /// </summary>
    public void Awake()
    {
        for (int i = 0; i < ComicsSettings.Count; i++)
        {
            if (ComicsSettings[i].Enable() && ComicsSettings[i].AutoEnable)
            {
                Create(ComicsSettings[i].MainObject);
                return;
            }
        }
    }

    #endregion

    public void ShowComics()
    {
        for (int i = 0; i < ComicsSettings.Count; i++)
        {
            if (ComicsSettings[i].Enable() && ComicsSettings[i].AutoEnable)
            {
                Create(ComicsSettings[i].MainObject);
                return;
            }
        }
    }

    /// <summary>
    /// The parent is set after instantiation, so scale and local position are reset to put the
    /// comic at the parent's origin at unit size.
    /// </summary>
    private void Create(GameObject prefab)
    {
        GameObject comics = Instantiate(prefab);
        comics.transform.SetParent(Parent.transform);
        comics.transform.localScale = Vector3.one;
        comics.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// This path ignores the world, level and AutoEnable checks. It only skips a comic already
    /// marked achieved, and it spawns the first rule with that id.
    /// </summary>
    public void EnableComicsWithId(int id)
    {
        for (int i = 0; i < ComicsSettings.Count; i++)
        {
            if (ComicsSettings[i].Id == id && !PlayerController.Instance.GetComicsState(ComicsSettings[i].Id).Achieved)
            {
                Create(ComicsSettings[i].MainObject);
                return;
            }
        }
    }
}
