/*
 * Defines a one-time map event. Intialize looks up the saved state of one world and level pair. It
 * fires the configured UnityEvent when that level is open, has at least one star, and the
 * other-event record for OtherEventId is not yet achieved. It returns whether it fired.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class MapEvent
{
    [Space]
    [SerializeField]
    private int otherEventId;

    [Space]
    [SerializeField]
    private int worldToAchieved;

    [Space]
    [SerializeField]
    private int levelToAchieved;

    [Space]
    [SerializeField]
    private UnityEvent achievedEvent;

    public int OtherEventId
    {
        get => otherEventId;
        set => otherEventId = value;
    }

    public int WorldToAchieved
    {
        get => worldToAchieved;
        set => worldToAchieved = value;
    }

    public int LevelToAchieved
    {
        get => levelToAchieved;
        set => levelToAchieved = value;
    }

    public UnityEvent AchievedEvent
    {
        get => achievedEvent;
        set => achievedEvent = value;
    }

    public bool Intialize()
    {
        LevelData levelData = PlayerController.Instance.GetLevelState(WorldToAchieved, LevelToAchieved);

        // Nothing in this method marks the event as achieved, so repeated calls keep firing it
        // while that record stays unachieved.
        if (levelData.IsOpen && levelData.StarsCount > 0 && !PlayerController.Instance.GetOtherEvent(OtherEventId).Achieved)
        {
            AchievedEvent?.Invoke();

            return true;
        }

        return false;
    }
}
