/*
 * Plays an animated gameplay caption through one scene-wide instance: each public animation method
 * looks up a localized text and passes it to EnableAnimation, which sets the text and plays the
 * enable state.
 */
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameplayAnimationController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance returns the most recently awakened object.
    /// </summary>
    private static GameplayAnimationController instance;

    [SerializeField] private Animator      gameplayAnimator;
    [SerializeField] private TextMeshProUGUI animationText;
    
    [HideInInspector] private int lastRandomText;

    public static GameplayAnimationController Instance
    {
        get => instance;
        set => instance = value;
    }

    public Animator GameplayAnimator
    {
        get => gameplayAnimator;
        set => gameplayAnimator = value;
    }

    public TextMeshProUGUI AnimationText
    {
        get => animationText;
        set => animationText = value;
    }

    public int LastRandomText
    {
        get => lastRandomText;
        set => lastRandomText = value;
    }

    private void Awake()
    {
        Instance = this;
    }

    public void EnableAnimation(string text = "")
    {
        AnimationText.text = text;
        GameplayAnimator.Play("Gameplay Text Enable");
    }

    public void ColorCompliteAnimation()
    {
        EnableAnimation(Localizator.GetText("game_color_complete_txt"));
    }
    public void RandomAnimationText()
    {
        EnableAnimation(Localizator.GetText("game_animation_" + GetRandom() + "_txt"));
    }

    public void LevelCompleteAnimation()
    {
        EnableAnimation(Localizator.GetText("game_level_complite_txt"));
    }

    public int GetRandom()
    {
        // The int overload excludes 4, giving 1 to 3; a repeat of the last value recurses, so two
        // calls in a row never pick the same caption.
        int value = Random.Range(1, 4);

        if (value == LastRandomText) return GetRandom();

        LastRandomText = value;
        return value;
    }
}
