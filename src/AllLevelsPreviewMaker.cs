/*
 * Renders a PNG preview for every level of every world as one batch, run when the component is
 * enabled. OnEnable first reads all level files as raw JSON text into a list per world. It then
 * deserializes each one and paints its cell colours into a texture, one pixel per cell, saved
 * under the project's data folder. Because all files are read before any preview is written, one
 * missing or unreadable level stops the whole run with nothing saved.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

public class AllLevelsPreviewMaker : MonoBehaviour
{
    [Serializable]
    private class LevelsCellData
    {
        /// <summary>
        /// Indexed first by column, then by row: MakePrewiew reads cellsColors[x][row] for each
        /// column x.
        /// </summary>
        public List<List<JsonColor>> cellsColors;
        public int columnCount;
        public int lineCount;
    }

    [Serializable]
    private class LineData
    {
        public List<JsonColor> cells;
    }

    [Serializable]
    private class JsonColor
    {
        public float a;
        public float b;
        public float g;
        public float r;

        /// <summary>
        /// The result is assigned into a Color32 array in MakePrewiew, so the 0–1 float channels
        /// are converted to bytes there.
        /// </summary>
        public Color GetColor() => new Color(r,g,b,a);
    }

    private const int WORLD_NUMBER = 5;
    private const int LEVELS_PER_WIRLD = 30;

    [SerializeField]
    [Header("Image size")]
    private Vector2 _imageSize;
    
    private void OnEnable()
    {
        var levelsData = GetLevelDataFiles();
        MakePreviews(levelsData);
    }

    private List<List<string>> GetLevelDataFiles()
    {
        List<List<string>> result = new List<List<string>>();

        for (int i = 0; i < WORLD_NUMBER; i++)
        {
            List<string> levelInfo = new List<string>();

            for (int j = 0; j < LEVELS_PER_WIRLD; j++)
            {
                // Paths are 1-based and relative to the working directory: i = 0, j = 4 reads
                // "Assets/Resources/Levels/World 1/5.lvl".
                string text =File.ReadAllText(string.Format("Assets/Resources/Levels/World {0}/{1}.lvl", i + 1, j + 1));
                levelInfo.Add(text);
            }

            result.Add(levelInfo);
        }

        return result;
    }

    private void MakePreviews(List<List<string>> levelsData)
    {
        for (int i = 0; i < WORLD_NUMBER; i++)
        {
            for (int j = 0; j < LEVELS_PER_WIRLD; j++)
            {
                string previewPath = string.Format("{0}/Resources/Level Preview2/World {1}/Level{2}.png", Application.dataPath, i + 1, j + 1);
                LevelsCellData levelCellsData = Newtonsoft.Json.JsonConvert.DeserializeObject<LevelsCellData>(levelsData[i][j]);
                MakePrewiew(levelCellsData,previewPath);
            }
        }
    }

    private void MakePrewiew(LevelsCellData levelCellsData, string previewPath)
    {
        int width = levelCellsData.columnCount;
        int height = levelCellsData.lineCount;
        // The texture takes its size from _imageSize, not from the level's grid; only the
        // columnCount by lineCount block starting at the bottom-left pixel is written.
        Texture2D texture = new Texture2D((int)_imageSize.x, (int)_imageSize.y, TextureFormat.ARGB32, false);

        for (int y = 0; y < width; y++)
        {
            Color32[] colors = new Color32[height];

            for (int i = 0; i < height; i++)
            {
                colors[i] = levelCellsData.cellsColors[y][i].GetColor();
            }

            // Each column of cell colours is written as a block one pixel wide.
            texture.SetPixels32(y, 0, 1, height, colors);
        }

        texture.Apply(false);
        var bytes = texture.EncodeToPNG();
        Directory.CreateDirectory(Path.GetDirectoryName(previewPath));
        File.WriteAllBytes(previewPath, bytes);
        Debug.Log("Saved: " + previewPath);
    }
}
