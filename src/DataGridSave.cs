/*
 * Holds one saved grid: its row and column counts, pack and level names, and cell colors stored as
 * a list of rows.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataGridSave
{
    [SerializeField] public int lineCount;
    [SerializeField] public int columnCount;
    [SerializeField] public string packName = "";
    [SerializeField] public string levelName = "";
    [SerializeField] public List<List<Color>> cellsColors = new List<List<Color>>();
}
