/*
 * Asset holding an object's name, sprite, type and per-player joy, each limited to 0–1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewObject", menuName = "Room/Object", order = 0)]
public class RoomObjectInfo : ScriptableObject
{
    public string ojbectName = "myObject";
    [Range(0, 1)]
    public float joy_1;
    [Range(0, 1)]
    public float joy_2;
    public ObjectType type;

    public Sprite sprite;
}
