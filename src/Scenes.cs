/// <summary>
/// Fixed scene names exposed as static string properties, each returning a string equal to its own
/// property name.
/// </summary>
public struct Scenes
{
    public static string Loader { get { return "Loader"; } }
    public static string Title { get { return "Title"; } }
    public static string Map { get { return "Map"; } }
    public static string Gameplay { get { return "Gameplay"; } }
    public static string Dialogue { get { return "Dialogue"; } }
    public static string Trophies { get { return "Trophies"; } }
}
