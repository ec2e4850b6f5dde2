/*
 * Holds one world's id, its open flag and its levels' progress, and looks up or updates levels by
 * id. Levels are matched by their Id field, not by list position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class contains serializable parameters of the world.
/// </summary>
[System.Serializable]
public class WorldData
{
    #region PROPERTIES

    #region Public

    [Space]
    [SerializeField] private int id;

    [Space]
    [SerializeField] private bool isOpen;

    [Space]
    [SerializeField] private List<LevelData> levelsData;

    public int Id { get => id; set => id = value; }
    public bool IsOpen { get => isOpen; set => isOpen = value; }
    public List<LevelData> LevelsData { get => levelsData; set => levelsData = value; }

    #endregion

    #endregion

    public WorldData() { }

    /// <summary>
    /// A new list is made, but it holds the same LevelData objects as the input list. Edits to a
    /// level are therefore visible through both lists.
    /// </summary>
    public WorldData(int id, bool isOpen, List<LevelData> levels)
    {
        Id = id;
        IsOpen = isOpen;
        LevelsData = new List<LevelData>();

        for (int i=0; i< levels.Count; i++)
        {
            LevelsData.Add(levels[i]);
        }
    }

    /// <summary>
    /// Updates every level with this id. The open and passed flags are overwritten, but stars only
    /// ever rise: with 2 stored, passing 1 keeps 2 and passing 3 stores 3. An unknown id changes
    /// nothing.
    /// </summary>
    public void SetLevelData(int id, bool isOpen, bool isPassed, int starsCount)
    {
        for (int i = 0; i < LevelsData.Count; i++)
        {
            if (LevelsData[i].Id == id) 
            {
                LevelsData[i].IsOpen = isOpen;
                LevelsData[i].IsPassed = isPassed;
                if (starsCount > LevelsData[i].StarsCount)
                {
                    LevelsData[i].StarsCount = starsCount;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first level with that id, or null when none has it.
    /// </summary>
    public LevelData GetLevelData(int level)
    {
        for (int i = 0; i < LevelsData.Count; i++)
        {
            if(LevelsData[i].Id == level)
            {
                return LevelsData[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the last open level in list order, which is not necessarily the highest id. Returns
    /// null when no level is open.
    /// </summary>
    public LevelData GetLastOpenLevelData()
    {
        LevelData result = null;

        for (int i = 0; i < LevelsData.Count; i++)
        {
            if (LevelsData[i].IsOpen)
            {
                result = LevelsData[i];
            }
        }

        return result;
    }
}
