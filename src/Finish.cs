/*
 * Shows the end-of-level result window and sends the player onward. Show stores the world and
 * level, activates the window, fills the localized texts and starts ShowStars, which reveals the
 * stars one at a time with sounds. NextLevel later reads the stored World and Level to choose
 * between the map scene and gameplay.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Finish : Window
{
    [SerializeField] private List<GameObject> stars;
    [SerializeField] private GameObject       currencyPanelObject;
    [Space]
    [SerializeField] private TextMeshProUGUI levelWindowNameText;
    [SerializeField] private TextMeshProUGUI levelNameText;
    [SerializeField] private TextMeshProUGUI coinsCountText;
    
    /// <summary>
    /// Set by Show and read by NextLevel, so Show has to run first.
    /// </summary>
    [HideInInspector] private int world;
    [HideInInspector] private int level;
    
    [Space]
    [SerializeField] private List<int> levelToRedirect;

    public List<GameObject> Stars
    {
        get { return stars; }
        set { stars = value; }
    }

    public GameObject CurrencyPanelObject
    {
        get { return currencyPanelObject; }
        set { currencyPanelObject = value; }
    }

    public TextMeshProUGUI LevelWindowNameText
    {
        get { return levelWindowNameText; }
        set { levelWindowNameText = value; }
    }

    public TextMeshProUGUI LevelNameText
    {
        get { return levelNameText; }
        set { levelNameText = value; }
    }

    public TextMeshProUGUI CoinsCountText
    {
        get { return coinsCountText; }
        set { coinsCountText = value; }
    }

    public int World
    {
        get { return world; }
        set { world = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public List<int> LevelToRedirect
    {
        get { return levelToRedirect; }
        set { levelToRedirect = value; }
    }
    
    public void Show(int mistakes, int coins, int world, int level)
    {
        // Zero mistakes gives 3 stars, one gives 2, and two or more give 1, so the window shows at
        // least one star.
        int starsCount = mistakes <= 0 ? 3 : mistakes <= 1 ? 2 : mistakes <= 2 ? 1 : 1;
        
        World = world;
        Level = level;

        gameObject.SetActive(true);
        CoinsCountText.text = "<sprite=\"Gem Icon\" index=0>" + coins;
        StartCoroutine(ShowStars(starsCount));
        // The key picks one of three titles by star count; for example, one mistake gives
        // finish_quality_2_txt.
        LevelWindowNameText.text = Localizator.GetText("finish_quality_" + starsCount + "_txt").ToUpper();
        LevelNameText.text = Localizator.GetText("world_" + world + "_level_" + level);
    }

    public void NextLevel()
    {
        // The map is loaded after a world's last level, or when the global number (World - 1) *
        // LevelsInWorldCount + Level is listed; with 20 levels per world, world 2 level 5 checks
        // 25.
        if (Level == Game.LevelsInWorldCount || (LevelToRedirect.Contains((World - 1) * Game.LevelsInWorldCount + Level)))
        {
            Debug.Log("Contains " + (LevelToRedirect.Contains((World - 1) * Game.LevelsInWorldCount + Level)));
            Debug.Log(" Find Contains " + ((World - 1) * Game.LevelsInWorldCount + Level));
            ScenesController.LoadSceneAsync(Scenes.Map);
            
            Game.LastChoosedWorld = 0;
        }
        else
        {
            ScenesController.LoadScene(Scenes.Gameplay);
        }
    }

    IEnumerator ShowStars(int starsCount)
    {
        // The first star appears after 1.25 seconds and each later one 0.75 seconds after the one
        // before; Stars must hold at least starsCount entries.
        yield return new WaitForSeconds(1.25f);
        
        for (int i = 0; i < starsCount; i++)
        {
            switch (i)
            {
                case 0:
                    AudioController.PlaySound(AudioKey.Star1);
                    break;
                case 1:
                    AudioController.PlaySound(AudioKey.Star2);
                    break;
                case 2:
                    AudioController.PlaySound(AudioKey.Star3);
                    break;
            }
            
            Stars[i].SetActive(true);
            yield return new WaitForSeconds(.75f);
        }
    }
}
