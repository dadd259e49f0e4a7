/// <summary>
/// The five kinds a room object can have, each given a spawner prefab in RoomScene.
/// </summary>
public enum ObjectType
{
    BOOK, CLOTHING, MISC, PAPER, SENTIMENTAL
}
