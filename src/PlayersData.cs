/*
 * Holds all saved player profiles together with the name of the current one, and finds a profile
 * by its name. Both lookups scan the list in order and compare names with exact, case-sensitive
 * string equality.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayersData
{
    #region PROPERTIES

    #region Public

    [Space]
    [SerializeField] private List<PlayerData> players;
    [Space]
    [SerializeField] private string currentProfileName;

    public List<PlayerData> Players { get => players; set => players = value; }
    public string CurrentProfileName { get => currentProfileName; set => currentProfileName = value; }

    #endregion

    #endregion

    #region METHODS

    #region Public

    /// <summary>
    /// This method returns player data object.
    /// </summary>
    public PlayerData GetPlayerData(string name)
    {
        // The first profile with a matching name wins. The method returns null when no profile
        // matches. Players must be assigned before calling it.
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].Name == name)
            {
                return Players[i];
            }
        }

        return null;
    }

    /// <summary>
    /// This method returns a value indicating whether a player name exists.
    /// </summary>
    public bool HasPlayerWithName(string name)
    {
        // Uses the same scan as GetPlayerData, but only reports whether a match exists.
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].Name == name)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #endregion
}
