/// <summary>
/// Holds shared constant values.
/// </summary>
public class Constants
{
    /// <summary>
    /// Отступ между сетками при создании полос.
    /// </summary>
    public const float CellsOffset = 2f;
}
