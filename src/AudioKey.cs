/// <summary>
/// Names the sounds that AudioController plays.
/// </summary>
public enum AudioKey
{
    Click,
    Hit,
    Star1,
    Star2,
    Star3,
    EnableObject,
    ColorComplete
}
