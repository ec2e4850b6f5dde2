using UnityEngine;

/// <summary>
/// Base of the game's windows: an open window raises Game.AnyWindowActive and clears it when it
/// closes.
/// </summary>
public class Window : MonoBehaviour
{
    private void OnEnable()
    {
        Game.AnyWindowActive = true;
    }

    private void OnDisable()
    {
        Game.AnyWindowActive = false;
    }
}
