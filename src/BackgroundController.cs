/*
 * Replaces the sprite of one Image with an entry from a sprite list chosen by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : MonoBehaviour
{
    [SerializeField] private Image backgroundImage = null;
    [SerializeField] private List<Sprite> backgrounds = null;

    public Image BackgroundImage { get => backgroundImage; set => backgroundImage = value; }
    public List<Sprite> Backgrounds { get => backgrounds; set => backgrounds = value; }

    void Start()
    {
    }

    void OnEnable()
    {
    }

    public void SetBackground(int index)
    {
        // The bounds 0 and backgrounds.Count are passed to Utilities.MathUtilities.InRange; when
        // it rejects the index, an error is logged and the current sprite stays.
        if (!Utilities.MathUtilities.InRange(index, 0f, backgrounds.Count))
        {
            Debug.LogError("Index out of bounds");
            return;
        }

        BackgroundImage.sprite = backgrounds[index];
    }
}
