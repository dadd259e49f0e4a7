/*
 * Plays the game end to end through the loaded room scene. Each test's constructor resets the
 * engine with Host.Unload, seeds Unity's random generator with 7 so the spawned room repeats,
 * points the console at a StringWriter and loads the scene. Run sets the held keys and steps
 * frames, and Face, Carry and StartGame build player moves out of it. Heard drains the captured
 * console text, so each check sees only what was written since the last drain. Some later tests
 * check standalone components on GameObjects they build alongside the scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's jobs, played through the room scene of the start with held keys and frames.
/// </summary>
public class GameTests
{
    readonly RoomScene scene;
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Host.Unload();
        // A fixed seed makes the spawned room the same every run, which the tests that index
        // allObjects at [0], [4] and [5] rely on.
        UnityEngine.Random.InitState(7);
        // Sound and message text reaches the console, so redirecting it here lets tests look for
        // strings such as "sound: pickUpSound".
        System.Console.SetOut(output);
        scene = RoomScene.Load();
    }

    static void Run(int frames, params Key[] keys)
    {
        // The keys replace the whole held set, so Run(1) with no keys releases everything: Run(1,
        // Key.Space) then Run(1) is one press and release, while two Runs with Space in a row keep
        // it held.
        Host.Keys.Clear();
        Host.Keys.UnionWith(keys);
        for (int i = 0; i < frames; i++) Host.Frame();
    }

    string Heard()
    {
        string heard = output.ToString();
        // Emptying the builder means the next Heard returns only text written after this call.
        output.GetStringBuilder().Clear();
        return heard;
    }

    void StartGame()
    {
        // Both players sit for one frame, then 125 key-free frames pass, which the menu test shows
        // is enough to turn the game on; the startup text is then discarded.
        Run(1, Key.LeftShift, Key.RightShift);
        Run(125);
        Heard();
    }

    static IEnumerable<GridCell> Cells()
    {
        // Eight columns by six rows: index i maps to x = i % 8 and y = i / 8, so i = 13 gives cell
        // (5, 1).
        return Enumerable.Range(0, 48).Select(i => RoomGrid.GetCell(i % 8, i / 8));
    }

    static List<JoySpace> Spaces()
    {
        return Cells().Select(c => c.container).OfType<JoySpace>().Distinct().ToList();
    }

    // Puts the player just below the cell at that point, facing up into it.
    static void Face(PlayerController player, Vector3 point)
    {
        // Standing 0.75 below the point puts the player in the cell beneath it, and lastInput up
        // makes that cell the one faced.
        player.transform.position = point - new Vector3(0, 0.75f, 0);
        player.lastInput = Vector3.up;
    }

    // Player 1 lifts the object, carries it to the point and lets go there.
    void Carry(RoomObject obj, Vector3 to)
    {
        // Space stays held across the first two frames, so the object lifted here is still carried
        // after Face moves the player; the key-free frame releases it, dropping it where the
        // player now faces.
        Face(scene.player1, obj.transform.position);
        Run(1, Key.Space);
        Face(scene.player1, to);
        Run(1, Key.Space);
        Run(1);
    }

    static bool Heart(PlayerController player)
    {
        return player.GetComponent<JoyDisplay>().animatedHeart.gameObject.activeSelf;
    }

    [Fact]
    public void BothPlayersSittingTwoSecondsStartTheGameFromTheMenu()
    {
        // Both shifts seat both players; the LeftShift press after 60 frames flips player 1 back,
        // so the next 125 frames pass with only player 2 seated and the game stays off.
        Run(1, Key.LeftShift, Key.RightShift);
        Run(60);
        Run(1, Key.LeftShift);
        Run(125);
        Assert.False(scene.gameManager.gameObject.activeSelf);
        Assert.True(scene.menu.gameObject.activeSelf);

        // After player 1 sits again the game is still off at 100 frames and on at 125, so the
        // start needs more than 100 and at most 125 frames with both seated.
        Run(1, Key.LeftShift);
        Run(100);
        Assert.False(scene.gameManager.gameObject.activeSelf);
        Run(25);
        Assert.True(scene.gameManager.gameObject.activeSelf);
        Assert.True(GameObject.Find("Canvas").transform.Find("UI").gameObject.activeSelf);
        Assert.Contains("sound: gameMusic", Heard());
        Assert.False(scene.player1.isFinished || scene.player2.isFinished);
        Assert.True(scene.title == null);
    }

    [Fact]
    public void TheRoomIsSpawnedWithObjectsAndJoySpacesForThoseWithHomes()
    {
        StartGame();
        List<RoomObject> all = scene.gameManager.allObjects;
        // Objects with no joy for either player; there are 4 or 5 of them, and the 8 objects with
        // joy come first in allObjects.
        int joyless = all.Count(o => o.Joy_1 == 0 && o.Joy_2 == 0);
        Assert.InRange(joyless, 4, 5);
        Assert.Equal(8 + joyless, all.Count);
        Assert.All(all.Take(8), o => Assert.True(o.Joy_1 > 0 || o.Joy_2 > 0));
        Assert.Contains(all.Take(8), o => o.Joy_1 > 0 && o.Joy_2 == 0);
        List<JoySpace> spaces = Spaces();
        // The three spaces want exactly the types of the first three objects, so each of those has
        // a home.
        Assert.Equal(all.Take(3).Select(o => o.type).OrderBy(t => t), spaces.Select(s => s.desiredObject).OrderBy(t => t));
        Assert.All(spaces, s => Assert.True(RoomGrid.GetOverlappingCell(s.transform.position).IsEmpty()));
        Assert.Equal(3, spaces.Select(s => RoomGrid.GetOverlappingCell(s.transform.position)).Distinct().Count());
        // Nothing is placed yet, so the score is 8 - joyless, e.g. 4 when 4 objects are joyless.
        Assert.Equal(8 - joyless, scene.gameManager.CurrentJoy);
    }

    [Fact]
    public void APlayerLiftsCarriesAndDropsAnObject()
    {
        StartGame();
        ObjectHolder holder1 = scene.player1.GetComponent<ObjectHolder>();
        ObjectHolder holder2 = scene.player2.GetComponent<ObjectHolder>();
        // Player 2 faces nothing it can lift, so the press leaves its hands empty and plays no
        // pickup sound.
        Run(1, Key.Return);
        Run(1);
        Assert.Null(holder2.currentObject);
        Assert.DoesNotContain("pickUpSound", Heard());

        // The scene's fixed object lies where player 1 faces at the start, so Space lifts it.
        RoomObject vase = scene.fixedObject;
        Run(1, Key.Space);
        Assert.Same(vase, holder1.currentObject);
        Assert.Equal(1.1f, vase.transform.localScale.x, 3);
        Assert.Contains("sound: pickUpSound", Heard());
        // Holding Space keeps the vase lifted while D moves player 1 right; 20 frames cover one
        // unit, matching 60 frames for three units in the controller test.
        Run(20, Key.Space, Key.D);
        Assert.Equal(2.5f, vase.transform.position.x, 3);
        // Releasing Space drops the vase, snapping it into cell (2, 1) and restoring scale 1 from
        // the 1.1 it had while held.
        Run(1);
        Assert.Null(holder1.currentObject);
        Assert.Same(RoomGrid.GetCell(2, 1), RoomGrid.GetOverlappingCell(vase.transform.position));
        Assert.Equal(1, vase.transform.localScale.x);
        string heard = Heard();
        Assert.Contains("sound: putDownSound", heard);
        Assert.Contains("It seems the Joy is.", heard);

        // Let go past the grid's edge, it lands in the edge cell.
        Carry(vase, new Vector3(-1, 1.5f, 0));
        Assert.Null(holder1.currentObject);
        Assert.Same(RoomGrid.GetCell(0, 1), RoomGrid.GetOverlappingCell(vase.transform.position));

        // Liked by player 2 alone: only player 2's heart shows.
        RoomObject liked = scene.gameManager.allObjects.First(o => o.Joy_1 == 0 && o.Joy_2 > 0);
        Face(scene.player1, liked.transform.position);
        Run(1, Key.Space);
        Assert.Same(liked, holder1.currentObject);
        Assert.False(Heart(scene.player1));
        Run(1);
        Face(scene.player2, liked.transform.position);
        Run(1, Key.Return);
        Assert.Same(liked, holder2.currentObject);
        Assert.True(Heart(scene.player2));
        Run(1);
        Assert.False(Heart(scene.player2));
    }

    [Fact]
    public void AnObjectOnTheJoySpaceOfItsTypeSparksJoyUntilLiftedOff()
    {
        StartGame();
        List<JoySpace> spaces = Spaces();
        // allObjects[0] is among the first three objects, so one space wants its type.
        RoomObject obj = scene.gameManager.allObjects[0];
        JoySpace home = spaces.First(s => s.desiredObject == obj.type);
        JoySpace other = spaces.First(s => s.desiredObject != obj.type);
        int joy = scene.gameManager.CurrentJoy;

        // A space wanting another type leaves the placement flag off and the score unchanged.
        Carry(obj, other.transform.position);
        Assert.False(obj.joyPlacement);
        Assert.Equal(joy, scene.gameManager.CurrentJoy);

        Carry(obj, home.transform.position);
        Assert.Equal(home.transform.position.x, obj.transform.position.x);
        Assert.Equal(home.transform.position.y, obj.transform.position.y);
        Assert.True(obj.joyParticles.isPlaying);
        Assert.Equal(joy + 1, scene.gameManager.CurrentJoy);
        Assert.Contains("sound: sparkJoySound", Heard());

        // Moving it from its home to cell (2, 1) stops the particles and takes the point back.
        Carry(obj, RoomGrid.CellCenter(2, 1));
        Assert.False(obj.joyParticles.isPlaying);
        Assert.Equal(joy, scene.gameManager.CurrentJoy);
        Assert.Contains("sound: badSparkSound", Heard());
    }

    [Fact]
    public void AnObjectDroppedOnAnotherStacksNearerTheCameraAndComesOutFirst()
    {
        StartGame();
        RoomObject below = scene.gameManager.allObjects[4];
        RoomObject top = scene.gameManager.allObjects[5];
        Carry(top, below.transform.position);
        Assert.Equal(below.transform.position.x, top.transform.position.x);
        // Stacking sets the upper object 0.5 lower in z than the one beneath.
        Assert.Equal(below.transform.position.z - 0.5f, top.transform.position.z);

        Face(scene.player1, below.transform.position);
        Run(1, Key.Space);
        Assert.Same(top, scene.player1.GetComponent<ObjectHolder>().currentObject);
    }

    [Fact]
    public void BothPlayersSittingTwoSecondsInTheGameShowTheEndScreen()
    {
        StartGame();
        Run(1, Key.LeftShift, Key.RightShift);
        Run(60);
        // Player 2's RightShift press flips it back, so only player 1 is seated and the end screen
        // stays hidden.
        Run(1, Key.RightShift);
        Run(125);
        Assert.False(scene.endScreen.activeSelf);

        // Once player 2 is seated again for 125 frames, the end screen shows and both controllers
        // are disabled.
        Run(1, Key.RightShift);
        Run(125);
        Assert.True(scene.endScreen.activeSelf);
        Assert.False(scene.player1.enabled || scene.player2.enabled);
    }

    [Fact]
    public void ThreeJoyfulObjectsOnePlacedAndFourJoylessScoreZeroWithoutASound()
    {
        for (int i = 0; i < 7; i++)
        {
            RoomObject obj = new GameObject("Object").AddComponent<RoomObject>();
            // The first three objects get SetJoy(1, 1) and the other four SetJoy(1, 0); only the
            // first is marked as placed.
            obj.SetJoy(1, i < 3 ? 1 : 0);
            obj.joyPlacement = i == 0;
            scene.gameManager.allObjects.Add(obj);
        }
        // Drains earlier text so the check below sees only what RefreshJoyScore writes.
        Heard();
        scene.gameManager.RefreshJoyScore();
        // The expected 0 agrees with 3 joyful minus 4 joyless plus 1 placed.
        Assert.Equal(0, scene.gameManager.CurrentJoy);
        Assert.DoesNotContain("sound:", Heard());
    }

    [Fact]
    public void ThePiecesThatStandAlone()
    {
        // ForceAspect: pillarbox at 16:9, letterbox at 5:4.
        Run(1);
        // A 4:3 view fits these numbers: width 0.75 = (4/3) / (16/9), and x = (1 - 0.75) / 2 =
        // 0.125.
        Assert.Equal((0.125f, 0.75f), (scene.camera.rect.x, scene.camera.rect.width), new FloatPairs());
        Screen.SetResolution(1280, 1024, false);
        GameObject tall = new GameObject("Camera");
        tall.AddComponent<Camera>();
        tall.AddComponent<ForceAspect>();
        Run(1);
        Rect rect = tall.GetComponent<Camera>().rect;
        // At 5:4 the same target gives height 0.9375 = (5/4) / (4/3), and y = (1 - 0.9375) / 2 =
        // 0.03125.
        Assert.Equal((0.03125f, 0.9375f), (rect.y, rect.height), new FloatPairs());

        // BillboardEffect: forward points from the camera through the sprite.
        Transform sprite = scene.fixedObject.transform.Find("Billboard");
        Vector3 expected = (sprite.position - scene.camera.transform.position).normalized;
        Assert.Equal((expected.x, expected.y), (sprite.forward.x, sprite.forward.y), new FloatPairs());
        Assert.Equal(expected.z, sprite.forward.z, 4);

        // AssignToGrid: its object goes into the cell of its truncated coordinates at Start.
        GameObject piece = new GameObject("Piece");
        piece.AddComponent<RoomObject>();
        // (2.7, 1.2) truncates to cell (2, 1); thisObject is left unset, and the RoomObject on the
        // same GameObject is the one placed.
        piece.AddComponent<AssignToGrid>().cell = new Vector2(2.7f, 1.2f);
        Run(1);
        Assert.Same(piece.GetComponent<RoomObject>(), RoomGrid.TryGetObjectAtPosition(RoomGrid.CellCenter(2, 1)));

        // A sound effect's object is gone once its clip's length and 0.1 s have passed.
        AudioManager.instance.PlayGrabSound();
        // The object still exists after 30 frames and is gone after 38, so its clip length plus
        // 0.1 s falls between those frame counts.
        Run(30);
        Assert.NotNull(GameObject.Find("DisposableSound(Clone)"));
        Run(8);
        Assert.Null(GameObject.Find("DisposableSound(Clone)"));

        // SetJoy clamps and picks the player; a loaded RoomObjectInfo wins over it.
        RoomObject obj = Object.Instantiate(scene.spawner.joyfulObjectPrefabs[0]);
        obj.SetJoy(0, 5);
        obj.SetJoy(3, -1);
        Assert.Equal((1f, 0f), (obj.Joy_1, obj.Joy_2));
        obj.LoadObjectData(new RoomObjectInfo { joy_1 = 0.25f, joy_2 = 0.75f });
        obj.SetJoy(1, 1);
        Assert.Equal((0.25f, 0.75f), (obj.Joy_1, obj.Joy_2));

        // JoySpace.SetType: MISC lies on the Carpet layer, the others on Default, each with its own file.
        JoySpace space = Object.Instantiate(scene.spawner.joyPlacePrefab);
        foreach (ObjectType type in System.Enum.GetValues<ObjectType>())
        {
            space.SetType(type);
            Assert.Equal(type == ObjectType.MISC ? "Carpet" : "Default", space.spriteRenderer.GetComponent<SpriteRenderer>().sortingLayerName);
            // The sprite file is named by the lower-cased type, e.g. MISC gives misc.
            Assert.Equal(type.ToString().ToLower(), space.spriteRenderer.File.name);
        }
    }

    [Fact]
    public void TheScoreStartsFromZeroWhenTheManagerIsTurnedOnAgain()
    {
        StartGame();
        scene.gameManager.gameObject.SetActive(false);
        // Turning the manager off and on sets CurrentJoy back to 0 even though objects are still
        // spawned.
        scene.gameManager.gameObject.SetActive(true);
        Assert.Equal(0, scene.gameManager.CurrentJoy);
    }

    [Fact]
    public void EveryCellWhoseContainerIsAJoySpaceLiesUnderThatSpace()
    {
        StartGame();
        foreach (GridCell cell in Cells())
        {
            if (cell.container is JoySpace space) Assert.Same(cell, RoomGrid.GetOverlappingCell(space.transform.position));
        }
    }

    [Fact]
    public void AnAssignToGridPlacesTheObjectItNames()
    {
        RoomObject named = new GameObject("Named").AddComponent<RoomObject>();
        AssignToGrid placer = new GameObject("Placer").AddComponent<AssignToGrid>();
        // Here thisObject names a RoomObject on another GameObject; the placer itself carries
        // none.
        placer.thisObject = named;
        placer.cell = new Vector2(3, 2);
        Run(1);
        Assert.Same(named, RoomGrid.TryGetObjectAtPosition(RoomGrid.CellCenter(3, 2)));
    }

    class FloatPairs : IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 1e-4 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4;
        /// <summary>
        /// A constant hash sends every pair on to Equals, so the 1e-4 tolerance alone decides
        /// equality.
        /// </summary>
        public int GetHashCode((float, float) pair) => 0;
    }
}
