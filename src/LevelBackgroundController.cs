/*
 * Chooses the background sprite from the player's current world and level, using an ordered list
 * in which each entry covers levels up to its LastLevel. The choice is made at Start and on every
 * enable, and it reads PlayerController.Instance each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelBackgroundController : MonoBehaviour
{
    [Header("Background and last level with this back")]
    [SerializeField] private List<BackgroundsDictionary> _backgroundsDict = new List<BackgroundsDictionary>();
    [SerializeField] private Image _backgroundImage;

    #region Methods

    private void Start()
    {
        SetBackground();
    }

    private void OnEnable()
    {
        SetBackground();
    }
    public void SetBackground()
    {
        var currentLevel = PlayerController.Instance.CurrentPlayerData.CurrentLevel;
        var currentWorldLevel = currentLevel;

        // Each world counts as 30 levels, so world 2, level 5 gives 35.
        currentWorldLevel += ((PlayerController.Instance.CurrentPlayerData.CurrentWorld - 1) * 30);

        var firstLevel = 0;
        var secondLevel = 0;

        foreach (BackgroundsDictionary back in _backgroundsDict)
        {
            // Each entry's bounds run from the previous entry's LastLevel plus one to its own
            // LastLevel plus one. For LastLevel 30 then 60, the bounds are 0 and 31, then 31 and
            // 61, and the first entry that InRange accepts is used.
            firstLevel = secondLevel;
            secondLevel = back.LastLevel + 1;

            if (Utilities.MathUtilities.InRange(currentWorldLevel, firstLevel, secondLevel))
            {
                _backgroundImage.sprite = back.Background;
                return;
            }
        }

        // When nothing matches, the first entry is used, so the list must contain at least one
        // entry.
        _backgroundImage.sprite = _backgroundsDict[0].Background;
    }

    #endregion

    #region ClassData

    [Serializable]
    public class BackgroundsDictionary
    {
        [SerializeField] private Sprite _background;
        [SerializeField] private int _lastLevel;

        public Sprite Background { get => _background; set => _background = value; }
        public int LastLevel 
        { 
            get => _lastLevel; 
            // Negative values are stored as 0; values set in the Inspector go straight to the
            // field and skip this clamp.
            set
            {
                if (value < 0)
                {
                    _lastLevel = 0;
                    return;
                }

                _lastLevel = value;
            } 
        }
    }
    #endregion
}
