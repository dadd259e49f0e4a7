/*
 * Builds the room scene in code the way the engine would load it. Each root object starts
 * inactive, gets its components and has their fields wired. Only at the end of Load are the roots
 * turned on in a fixed order, so every Awake and OnEnable sees finished references. Children made
 * with a parent stay active themselves, unless switched off, and wake together with their root.
 * Prefabs hang under a holder that is never turned on, and the game manager and spawner roots are
 * not turned on here either.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DoodleStudio95;
using UnityEngine;

/// <summary>
/// The room scene, loaded as the engine loads one: each object is made inactive, its fields are
/// set, then it is turned on. Prefabs stay under an inactive holder, so they never wake. Art is a
/// blank placeholder.
/// </summary>
public class RoomScene
{
    public Camera camera;
    public PlayerController player1, player2;
    public MainScreenController menu;
    public GameManager gameManager;
    public ObjectSpawnManager spawner;
    public GameObject title, endScreen;
    public RoomObject fixedObject;

    /// <summary>
    /// A root starts inactive, while a child ignores the position argument and lands on its
    /// parent's position. The position is written before SetParent, which keeps the world position,
    /// so a child of a parent at (4, 3, -10) ends up with a local offset of zero.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else position = parent.position;
        go.transform.position = position;
        go.transform.SetParent(parent);
        return go;
    }

    // Sets a field that the scene serializes but the class keeps private.
    static void SetPrivate(object target, string field, object value)
    {
        // GetField gives null for a name the type does not declare as an instance field, and the
        // SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static SpriteRenderer Sprite(GameObject go)
    {
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        sprite.sprite = new Sprite();
        return sprite;
    }

    static RoomObject MakeRoomObject(string name, ObjectType type, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Collider2D>();
        RoomObject obj = go.AddComponent<RoomObject>();
        obj.type = type;
        obj.spriteRend = Sprite(go);
        Sprite(Make("Shadow", go.transform));
        obj.joyParticles = Make("Particles", go.transform).AddComponent<ParticleSystem>();
        Sprite(Make("Billboard", go.transform)).gameObject.AddComponent<BillboardEffect>();
        return obj;
    }

    /// <summary>
    /// playerId is set before the object wakes because PlayerController's Awake picks the keys from
    /// it: id 1 gets W, A, S and D, and any other id gets the arrow keys. JoyDisplay is added first
    /// so that ObjectHolder can be linked to it.
    /// </summary>
    static PlayerController MakePlayer(string name, int id, Vector3 position)
    {
        GameObject go = Make(name, null, position);
        PlayerController player = go.AddComponent<PlayerController>();
        player.playerId = id;
        JoyDisplay display = go.AddComponent<JoyDisplay>();
        display.animatedHeart = Make("Heart", go.transform).AddComponent<DoodleAnimator>();
        go.AddComponent<ObjectHolder>().joyDisplay = display;
        return player;
    }

    public static RoomScene Load()
    {
        var scene = new RoomScene();
        Transform prefabs = Make("Prefabs").transform;

        GameObject grid = Make("RoomGrid");
        grid.AddComponent<RoomGrid>();

        GameObject cameraObject = Make("Main Camera", null, new Vector3(4, 3, -10));
        scene.camera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<ForceAspect>();
        Screen.SetResolution(1280, 720, false);

        GameObject audioObject = Make("AudioManager");
        AudioManager audio = audioObject.AddComponent<AudioManager>();
        SetPrivate(audio, "audioSource", audioObject.AddComponent<AudioSource>());
        // Each AudioClip field, public or private, gets a silent clip of 22050 samples at 44100
        // Hz, which makes it 0.5 seconds long.
        foreach (FieldInfo field in typeof(AudioManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, AudioClip.Create(field.Name, 22050, 1, 44100, false));
        }
        GameObject sound = Make("DisposableSound", prefabs);
        // The prefab's source points at its own AudioSource. A copy made by Instantiate gets this
        // field pointed at the copy's own source.
        sound.AddComponent<DisposableSound>().source = sound.AddComponent<AudioSource>();
        audio.disposableSoundPrefab = sound;

        scene.player1 = MakePlayer("Player1", 1, new Vector3(1.5f, 0.5f, 0));
        scene.player2 = MakePlayer("Player2", 2, new Vector3(6.5f, 0.5f, 0));
        scene.title = Make("Title");

        GameObject canvas = Make("Canvas");
        // The end screen and the UI are switched off before the canvas wakes, so they stay hidden
        // until code turns them on.
        scene.endScreen = Make("RestartScreen", canvas.transform);
        scene.endScreen.SetActive(false);
        GameObject ui = Make("UI", canvas.transform);
        ui.SetActive(false);

        scene.gameManager = Make("GameManager").AddComponent<GameManager>();
        scene.gameManager.player1 = scene.player1;
        scene.gameManager.player2 = scene.player2;
        scene.gameManager.endScreen = scene.endScreen;
        scene.gameManager.allObjects = new List<RoomObject>();
        SetPrivate(scene.gameManager, "uiController", ui.AddComponent<UIController>());

        scene.spawner = Make("ObjectSpawnManager").AddComponent<ObjectSpawnManager>();
        // This makes one prefab per ObjectType value, in declaration order, each named after its
        // value.
        scene.spawner.joyfulObjectPrefabs = Enum.GetValues<ObjectType>().Select(t => MakeRoomObject(t.ToString(), t, prefabs)).ToArray();
        GameObject space = Make("JoySpace", prefabs);
        JoySpace joySpace = space.AddComponent<JoySpace>();
        joySpace.anim = space.AddComponent<Animator>();
        GameObject doodle = Make("Doodle", space.transform);
        Sprite(doodle);
        joySpace.spriteRenderer = doodle.AddComponent<DoodleAnimator>();
        joySpace.bookSprite = new DoodleAnimationFile { name = "book" };
        joySpace.clothingSprite = new DoodleAnimationFile { name = "clothing" };
        joySpace.miscSprite = new DoodleAnimationFile { name = "misc" };
        joySpace.paperSprite = new DoodleAnimationFile { name = "paper" };
        joySpace.sentimentalSprite = new DoodleAnimationFile { name = "sentimental" };
        scene.spawner.joyPlacePrefab = joySpace;

        scene.menu = Make("MainScreen").AddComponent<MainScreenController>();
        scene.menu.player1 = scene.player1;
        scene.menu.player2 = scene.player2;
        scene.menu.dirtyGameManager = scene.gameManager.gameObject;
        scene.menu.gameSpawner = scene.spawner.gameObject;
        scene.menu.thingsToDestroy = new[] { scene.title };

        // A piece that stands in the room from the start, in the cell above player 1.
        scene.fixedObject = MakeRoomObject("Vase", ObjectType.MISC, null);
        scene.fixedObject.gameObject.AddComponent<AssignToGrid>().cell = new Vector2(1, 1);

        // The grid wakes first, since containers snap to it in their Awake.
        foreach (GameObject go in new[] { grid, cameraObject, audioObject, scene.player1.gameObject, scene.player2.gameObject,
            scene.title, canvas, scene.menu.gameObject, scene.fixedObject.gameObject })
        {
            go.SetActive(true);
        }
        return scene;
    }
}
