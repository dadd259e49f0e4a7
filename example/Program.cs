// Plays the room scene from typed lines: "FRAMES KEY..." holds the named keys for that many frames.
using System;
using System.Linq;
using InControl;
using UnityEngine;

// The first argument seeds the stub's random numbers, 1 when there is none, so the same seed and
// the same typed lines replay the same game.
UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : 1);
RoomScene scene = RoomScene.Load();
int frame = 0;

string Cell(Vector3 position)
{
    GridCell cell = RoomGrid.GetOverlappingCell(position);
    return cell == null ? "outside" : $"({cell.row},{cell.col})";
}

string Player(PlayerController player)
{
    RoomObject held = player.GetComponent<ObjectHolder>().currentObject;
    bool heart = player.GetComponent<JoyDisplay>().animatedHeart.gameObject.activeSelf;
    return $"P{player.playerId} {Cell(player.transform.position)} holds {(held ? held.type.ToString() : "nothing")}, heart {(heart ? "on" : "off")}, {(player.isFinished ? "sits" : "stands")}";
}

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // There is one slot more than there are keys, because the first word is the frame count. The
    // spare last slot is dropped when the keys go to Host, so "30 W D" fills W, D and one unused
    // default.
    Key[] keys = new Key[words.Length];
    // Enum.TryParse also accepts numbers such as "3", so a word starting with a digit is refused.
    // A missing or negative frame count is refused as well.
    if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 0
        || !words.Skip(1).Select((w, i) => Enum.TryParse(w, out keys[i]) && !char.IsDigit(w[0])).All(ok => ok))
    {
        Console.Error.WriteLine("cannot read: " + line);
        continue;
    }
    // Keys are held only for the frames of this line, so "10" alone releases every key for ten
    // frames.
    Host.Keys.Clear();
    Host.Keys.UnionWith(keys.Take(words.Length - 1));
    for (int i = 0; i < frames; i++, frame++) Host.Frame();
    Console.WriteLine($"frame {frame} | {Player(scene.player1)} | {Player(scene.player2)} | joy {scene.gameManager.CurrentJoy} | end screen {(scene.endScreen.activeSelf ? "up" : "down")}");
}

foreach (RoomObject obj in scene.gameManager.allObjects)
{
    Console.WriteLine($"object {obj.type} joy {obj.Joy_1}/{obj.Joy_2} at {Cell(obj.transform.position)}{(obj.joyPlacement ? " joyfully placed" : "")}");
}
// These bounds are RoomGrid's default 8 columns and 6 rows, which the scene keeps.
for (int x = 0; x < 8; x++)
{
    for (int y = 0; y < 6; y++)
    {
        if (RoomGrid.GetCell(x, y).container is JoySpace space) Console.WriteLine($"joy space wants {space.desiredObject} at ({x},{y})");
    }
}
Rect rect = scene.camera.rect;
Console.WriteLine($"camera rect x {rect.x} y {rect.y} width {rect.width} height {rect.height}");
