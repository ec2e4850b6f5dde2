/*
 * Holds one dialog step's presentation: background sprite and tint, the animator state to play,
 * the character emotion, a localization key for the text, click timing in whole seconds, and skip
 * and auto-click flags. The constructor sets everything except the sprite and color, which keep
 * their defaults: null and a fully transparent color.
 */
using UnityEngine;

[System.Serializable]
public class DialogStep
{
    #region PROPERTIES

    #region Public

    [Space]
    [SerializeField] private Sprite stepBackgroundSprite;
    [SerializeField] private Color stepColor;

    [Space]
    [SerializeField] private DialogAnimations animation;
    [Space]
    [SerializeField] private EmojiType emoji;
    [Space]
    [SerializeField] private string textKey;
    [Space]
    [SerializeField] private int lockClickTime;
    /// <summary>
    /// The number of seconds before the step advances by itself, unless disableAutoClick is set.
    /// </summary>
    [SerializeField] private int autoClickTime;
    [Space]
    [SerializeField] private bool availableSkipButton;
    [SerializeField] private bool disableAutoClick;

    public Sprite StepBackgroundSprite { get => stepBackgroundSprite; set => stepBackgroundSprite = value; }
    public Color StepColor { get => stepColor; set => stepColor = value; }
    public DialogAnimations Animation { get => animation; set => animation = value; }
    public EmojiType Emoji { get => emoji; set => emoji = value; }
    public string TextKey { get => textKey; set => textKey = value; }
    public int LockClickTime { get => lockClickTime; set => lockClickTime = value; }
    public int AutoClickTime { get => autoClickTime; set => autoClickTime = value; }
    public bool AvailableSkipButton { get => availableSkipButton; set => availableSkipButton = value; }
    public bool DisableAutoClick { get => disableAutoClick; set => disableAutoClick = value; }

    #endregion

    #endregion

    public DialogStep (DialogAnimations animation, string textKey, int lockClickTime, int autoClickTime, bool availableSkipButton, bool disableAutoClick, EmojiType emojiType)
    {
        Animation = animation;
        TextKey = textKey;
        LockClickTime = lockClickTime;
        AutoClickTime = autoClickTime;
        AvailableSkipButton = availableSkipButton;
        DisableAutoClick = disableAutoClick;
        Emoji = emojiType;
    }
}
