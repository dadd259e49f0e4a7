using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The room's grid of square cells, lower-left corner at this object's position. It builds the
/// cells in Awake, so it must stand in the scene before any Container wakes.
/// </summary>
public class RoomGrid : MonoBehaviour
{
    public int columns = 8;
    public int rows = 6;
    public float cellSize = 1;

    static RoomGrid instance;
    GridCell[,] cells;

    void Awake()
    {
        instance = this;
        cells = new GridCell[columns, rows];
        for (int x = 0; x < columns; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                cells[x, y] = new GridCell(x, y);
            }
        }
    }

    /// <summary>
    /// The first index runs along x and is the cell's row; the second runs along y.
    /// </summary>
    public static GridCell GetCell(int row, int col)
    {
        return instance.cells[row, col];
    }

    public static Vector3 CellCenter(int row, int col)
    {
        float half = instance.cellSize / 2;
        return instance.transform.position + new Vector3(row * instance.cellSize + half, col * instance.cellSize + half, 0);
    }

    public static Vector3 CellCenter(GridCell cell)
    {
        return CellCenter(cell.row, cell.col);
    }

    static int IndexAlong(float offset)
    {
        return Mathf.FloorToInt(offset / instance.cellSize);
    }

    /// <summary>
    /// Null when the point lies outside the grid.
    /// </summary>
    public static GridCell GetOverlappingCell(Vector3 position)
    {
        Vector3 offset = position - instance.transform.position;
        int x = IndexAlong(offset.x);
        int y = IndexAlong(offset.y);
        if (x < 0 || y < 0 || x >= instance.columns || y >= instance.rows)
        {
            return null;
        }
        return GetCell(x, y);
    }

    /// <summary>
    /// Takes the top object out of the cell there; null outside the grid or when the cell gives none.
    /// </summary>
    public static RoomObject TryGetObjectAtPosition(Vector3 position)
    {
        GridCell cell = GetOverlappingCell(position);
        if (cell == null)
        {
            return null;
        }
        return cell.RemoveObject();
    }

    /// <summary>
    /// Stacks the object into the cell under it; past the edge it goes into the nearest edge cell,
    /// so a released object never stays outside the grid.
    /// </summary>
    public static void SnapToOverlappingCell(RoomObject obj)
    {
        Vector3 offset = obj.transform.position - instance.transform.position;
        int x = Mathf.Clamp(IndexAlong(offset.x), 0, instance.columns - 1);
        int y = Mathf.Clamp(IndexAlong(offset.y), 0, instance.rows - 1);
        GetCell(x, y).StackObject(obj);
    }

    /// <summary>
    /// A random cell with no objects and no container; null when there is none.
    /// </summary>
    public static GridCell GetRandomUnoccupiedCell()
    {
        var free = new List<GridCell>();
        foreach (GridCell cell in instance.cells)
        {
            if (cell.IsEmpty() && cell.container == null)
            {
                free.Add(cell);
            }
        }
        if (free.Count == 0)
        {
            return null;
        }
        return free[Random.Range(0, free.Count)];
    }

    public static GridCell GetRandomCell()
    {
        return GetCell(Random.Range(0, instance.columns), Random.Range(0, instance.rows));
    }
}
