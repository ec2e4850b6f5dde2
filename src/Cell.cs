using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One place of the gameplay board: column X, line Y and the colour it must be painted.
/// </summary>
public class Cell : MonoBehaviour
{
    [SerializeField]
    private Image cellImage;
    [SerializeField]
    private int x;
    [SerializeField]
    private int y;
    [SerializeField]
    private Color color;
    [SerializeField]
    private bool isDone;

    public Image CellImage { get => cellImage; set => cellImage = value; }
    public int X { get => x; set => x = value; }
    public int Y { get => y; set => y = value; }
    public Color Color { get => color; set => color = value; }
    public bool IsDone { get => isDone; set => isDone = value; }

    /// <summary>
    /// A click paints the cell with the chosen colour; clicks are ignored while a window is open.
    /// </summary>
    private void OnMouseDown()
    {
        if (!Game.AnyWindowActive)
        {
            GameplayController.Instance.Paint(this);
        }
    }
}
