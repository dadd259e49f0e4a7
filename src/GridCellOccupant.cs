using UnityEngine;

//Base class for anything that might occupy space on the grid.
public abstract class GridCellOccupant : MonoBehaviour
{
    protected int row;
    protected int col;
    public abstract bool CanBeMoved();

    /// <summary>
    /// Only records the cell; it does not move the transform.
    /// </summary>
    public void SetRowCol(int r, int c)
    {
        row = r;
        col = c;
    }
}
