/*
 * Invokes serialized UnityEvents by list index or by name, and activates or deactivates this
 * GameObject. The index methods throw ArgumentOutOfRangeException when the index is outside the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AnimationEvents : MonoBehaviour
{
    [SerializeField] private List<UnityEvent> events = null;
    [SerializeField] private List<CustomEvent> customEvents = null;

    public List<UnityEvent> Events { get => events; set => events = value; }
    public List<CustomEvent> CustomEvents { get => customEvents; set => customEvents = value; }

    public void EnableEvent(int value)
    {
        Events[value].Invoke();
    }

    public void EnableCustomEvent(int value)
    {
        CustomEvents[value].MainEvent.Invoke();
    }

    /// <summary>
    /// Only the first CustomEvent whose Name matches exactly is invoked; with no match nothing
    /// happens.
    /// </summary>
    public void EnableCustomWithName(string name)
    {
        for (int i = 0; i < CustomEvents.Count; i++)
            if(CustomEvents[i].Name == name)
            {
                CustomEvents[i].MainEvent.Invoke();
                break;
            }
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
