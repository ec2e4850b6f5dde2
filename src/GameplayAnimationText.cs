/*
 * Shows one animated caption and then removes itself: Initialize sets the text, plays the enable
 * state and schedules Destroy.
 */
using TMPro;
using UnityEngine;

public class GameplayAnimationText : MonoBehaviour
{
    [SerializeField] private Animator      gameplayAnimator;
    [SerializeField] private TextMeshProUGUI animationText;
    public Animator GameplayAnimator
    {
        get { return gameplayAnimator; }
        set { gameplayAnimator = value; }
    }

    public TextMeshProUGUI AnimationText
    {
        get => animationText;
        set => animationText = value;
    }

    public void Initialize(string text)
    {
        AnimationText.text = text;
        GameplayAnimator.Play("Gameplay Text Enable");
        // Invoke finds the parameterless Destroy below by name; its call with an argument resolves
        // to Object.Destroy.
        Invoke("Destroy", 2f);
    }

    private void Destroy()
    {
        Destroy(gameObject);
    }
}
