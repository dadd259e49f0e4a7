/*
 * On start, stacks this object's RoomObject, looked up if unset, onto the configured grid cell.
 */
using UnityEngine;

public class AssignToGrid : MonoBehaviour
{
    public RoomObject thisObject;
    public Vector2 cell;

    void Start()
    {
        if (thisObject == null)
        {
            thisObject = GetComponent<RoomObject>();
        }
        RoomGrid.GetCell((int)cell.x, (int)cell.y).StackObject(thisObject);
    }
}
