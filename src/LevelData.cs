/*
 * Holds one level's saved progress: its id, whether it is open and passed, and its star count. The
 * copy constructor builds a separate object with the same four values, so later edits to the copy
 * leave the source unchanged.
 */
using UnityEngine;

[System.Serializable]
public class LevelData
{
    #region PROPERTIES

    #region Public

    [SerializeField] private int id;
    [SerializeField] private bool isOpen;
    [SerializeField] private bool isPassed;
    [SerializeField] private int starsCount;

    public int Id { get => id; set => id = value; }
    public bool IsOpen { get => isOpen; set => isOpen = value; }
    public bool IsPassed { get => isPassed; set => isPassed = value; }
    public int StarsCount { get => starsCount; set => starsCount = value; }

    #endregion

    #endregion

    public LevelData() { }

    public LevelData(int id, bool isOpen, bool isPassed, int starsCount)
    {
        Id = id;
        IsOpen = isOpen;
        IsPassed = isPassed;
        StarsCount = starsCount;
    }

    public LevelData(LevelData value)
    {
        Id = value.id;
        IsOpen = value.IsOpen;
        IsPassed = value.IsPassed;
        StarsCount = value.StarsCount;
    }
}
