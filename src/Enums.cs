/// <summary>
/// Game difficulty; Casual marks the finished numbers of the board.
/// </summary>
public enum Difficulty
{
    None,
    Casual,
    Advenced
}

/// <summary>
/// The state a level must reach before a dialog may start.
/// </summary>
public enum LevelStates
{
    Open,
    Passed
}

/// <summary>
/// Animator states of the dialog characters. The tenth character of a name is the character's
/// id, so Character1Show belongs to character '1'.
/// </summary>
public enum DialogAnimations
{
    None,
    Character1Show,
    Character1Hide,
    Character1Talk,
    Character2Show,
    Character2Hide,
    Character2Talk
}

/// <summary>
/// Emotions that a dialog character can show.
/// </summary>
public enum EmojiType
{
    Normal,
    Happy,
    Sad,
    Surprised,
    Angry
}
