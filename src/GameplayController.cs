using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

/// <summary>
/// Gameplay scene controller: builds the board of the current level from its level file, paints
/// cells with the chosen colour, keeps the line and column numbers and finishes the level.
/// </summary>
public class GameplayController : MonoBehaviour
{
    private static GameplayController instance;

    [SerializeField]
    private Cell cellPrefab;
    [SerializeField]
    private Transform cellsHolder;
    [SerializeField]
    private TextMeshProUGUI numberPrefab;
    [SerializeField]
    private float cellSize = 50f;
    [SerializeField]
    private List<Sprite> cellTextures;
    [SerializeField]
    private Finish finish;

    [HideInInspector]
    private List<List<Cell>> cells = new List<List<Cell>>();
    [HideInInspector]
    private List<TextMeshProUGUI> lineNumbers = new List<TextMeshProUGUI>();
    [HideInInspector]
    private List<TextMeshProUGUI> columnNumbers = new List<TextMeshProUGUI>();
    [HideInInspector]
    private List<Color> palette = new List<Color>();
    [HideInInspector]
    private int selectedColor;
    [HideInInspector]
    private int mistakes;

    public static GameplayController Instance { get => instance; set => instance = value; }
    public Cell CellPrefab { get => cellPrefab; set => cellPrefab = value; }
    public Transform CellsHolder { get => cellsHolder; set => cellsHolder = value; }
    public TextMeshProUGUI NumberPrefab { get => numberPrefab; set => numberPrefab = value; }
    public float CellSize { get => cellSize; set => cellSize = value; }
    public List<Sprite> CellTextures { get => cellTextures; set => cellTextures = value; }
    public Finish Finish { get => finish; set => finish = value; }
    /// <summary>
    /// Indexed column first, then line: Cells[x][y].
    /// </summary>
    public List<List<Cell>> Cells { get => cells; set => cells = value; }
    public List<TextMeshProUGUI> LineNumbers { get => lineNumbers; set => lineNumbers = value; }
    public List<TextMeshProUGUI> ColumnNumbers { get => columnNumbers; set => columnNumbers = value; }
    /// <summary>
    /// The level's colours in the order they are first met.
    /// </summary>
    public List<Color> Palette { get => palette; set => palette = value; }
    public int SelectedColor { get => selectedColor; set => selectedColor = value; }
    public int Mistakes { get => mistakes; set => mistakes = value; }

    private void Awake()
    {
        Instance = this;

        int world = PlayerController.Instance.CurrentPlayerData.CurrentWorld;
        int level = PlayerController.Instance.CurrentPlayerData.CurrentLevel;
        string text = File.ReadAllText(Application.dataPath + "/Resources/Levels/World " + world + "/" + level + ".lvl");

        CreateBoard(JsonConvert.DeserializeObject<DataGridSave>(text));

        SetCellTexture();
        CheckNumbers();
    }

    private void CreateBoard(DataGridSave grid)
    {
        for (int x = 0; x < grid.columnCount; x++)
        {
            Cells.Add(new List<Cell>());

            for (int y = 0; y < grid.lineCount; y++)
            {
                Cell cell = Instantiate(CellPrefab);
                cell.transform.SetParent(CellsHolder, false);
                cell.transform.localPosition = new Vector3(x * CellSize, -y * CellSize, 0);
                cell.X = x;
                cell.Y = y;
                cell.Color = grid.cellsColors[x][y];
                // A transparent cell is empty: there is nothing to paint, so it counts as done.
                cell.IsDone = cell.Color.a == 0;
                cell.CellImage.color = cell.IsDone ? cell.Color : Color.white;

                if (!cell.IsDone && !Palette.Contains(cell.Color))
                {
                    Palette.Add(cell.Color);
                }

                Cells[x].Add(cell);
            }
        }

        // The numbers stand Constants.CellsOffset cells away from the grid: left of each line and
        // above each column.
        for (int y = 0; y < grid.lineCount; y++)
        {
            LineNumbers.Add(CreateNumber(GetNumbers(Line(y)), new Vector3(-Constants.CellsOffset * CellSize, -y * CellSize, 0)));
        }

        for (int x = 0; x < grid.columnCount; x++)
        {
            ColumnNumbers.Add(CreateNumber(GetNumbers(Cells[x]), new Vector3(x * CellSize, Constants.CellsOffset * CellSize, 0)));
        }
    }

    private TextMeshProUGUI CreateNumber(string text, Vector3 position)
    {
        TextMeshProUGUI number = Instantiate(NumberPrefab);
        number.transform.SetParent(CellsHolder, false);
        number.transform.localPosition = position;
        number.text = text;

        return number;
    }

    private List<Cell> Line(int y)
    {
        List<Cell> line = new List<Cell>();

        for (int x = 0; x < Cells.Count; x++)
        {
            line.Add(Cells[x][y]);
        }

        return line;
    }

    /// <summary>
    /// The lengths of the runs of one colour in a line or column, for example "2 1".
    /// </summary>
    private static string GetNumbers(List<Cell> row)
    {
        List<string> numbers = new List<string>();
        int run = 0;

        for (int i = 0; i < row.Count; i++)
        {
            if (row[i].Color.a != 0)
            {
                run++;
            }

            bool runEnds = i == row.Count - 1 || row[i + 1].Color != row[i].Color;
            if (run > 0 && runEnds)
            {
                numbers.Add(run.ToString());
                run = 0;
            }
        }

        return string.Join(" ", numbers);
    }

    private static bool IsDone(List<Cell> row)
    {
        return row.TrueForAll(cell => cell.IsDone);
    }

    /// <summary>
    /// Picks the palette colour that the next click paints.
    /// </summary>
    public void SelectColor(int value)
    {
        SelectedColor = value;
    }

    /// <summary>
    /// The right colour marks the cell done; a wrong one counts a mistake and leaves it as it was.
    /// </summary>
    public void Paint(Cell cell)
    {
        if (cell.IsDone)
        {
            return;
        }

        if (Palette[SelectedColor] == cell.Color)
        {
            cell.IsDone = true;
            cell.CellImage.color = cell.Color;
            AudioController.PlaySound(AudioKey.Hit);

            if (Cells.TrueForAll(column => column.TrueForAll(other => other.IsDone || other.Color != cell.Color)))
            {
                GameplayAnimationController.Instance.ColorCompliteAnimation();
                AudioController.PlaySound(AudioKey.ColorComplete);
            }
            else if (IsDone(Line(cell.Y)) || IsDone(Cells[cell.X]))
            {
                GameplayAnimationController.Instance.RandomAnimationText();
            }
        }
        else
        {
            Mistakes++;
        }

        CheckNumbers();

        if (Cells.TrueForAll(IsDone))
        {
            FinishLevel();
        }
    }

    /// <summary>
    /// In Casual difficulty the numbers of every finished line and column are greyed; in the other
    /// modes none are.
    /// </summary>
    public void CheckNumbers()
    {
        bool casual = Options.Instance.DifficultyMode == Difficulty.Casual;

        for (int y = 0; y < LineNumbers.Count; y++)
        {
            LineNumbers[y].color = casual && IsDone(Line(y)) ? Color.gray : Color.white;
        }

        for (int x = 0; x < ColumnNumbers.Count; x++)
        {
            ColumnNumbers[x].color = casual && IsDone(Cells[x]) ? Color.gray : Color.white;
        }
    }

    public void SetCellTexture()
    {
        for (int x = 0; x < Cells.Count; x++)
        {
            for (int y = 0; y < Cells[x].Count; y++)
            {
                Cells[x][y].CellImage.sprite = CellTextures[Options.Instance.TextureSelect];
            }
        }
    }

    /// <summary>
    /// Saves the stars by Finish's rule, opens the next level, adds the stars as coins and shows
    /// the Finish window.
    /// </summary>
    private void FinishLevel()
    {
        int world = PlayerController.Instance.CurrentPlayerData.CurrentWorld;
        int level = PlayerController.Instance.CurrentPlayerData.CurrentLevel;
        int starsCount = Mistakes <= 0 ? 3 : Mistakes <= 1 ? 2 : 1;

        PlayerController.Instance.SetLevelState(world, level, true, true, starsCount);
        PlayerController.Instance.OpenNextLevel();
        PlayerController.Instance.AddCurrency(starsCount);

        GameplayAnimationController.Instance.LevelCompleteAnimation();

        Finish.Show(Mistakes, starsCount, world, level);
    }
}
