/*
 * Persistent game-state holder kept across scene loads. Enabling it starts a round: it shows the
 * UI, zeroes the joy score and starts the game music. After objects are dropped, RefreshJoyScore
 * recounts the score over every registered RoomObject and plays a rising or falling sound. When
 * both players report finished, a two-second countdown, which aborts if either stops being
 * finished, disables the players and shows the end screen. On each active scene change it clears
 * the object list and finds the players and UI again by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameManager: MonoBehaviour
{

    #region Singleton

    private static GameManager _instance;
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("try and find gamemanager");
                _instance = FindObjectOfType<GameManager>();
                Debug.Log("found? " + _instance);
            }
            return _instance;
        }
    }
    private void Awake()
    {
        // If there is not already an instance of GameManager, set it to this.
        if (instance == null)
        {
            _instance = this;
        }
        //If an instance already exists, destroy whatever this object is to enforce the singleton.
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Keeping the manager alive across loads is why Refresh has to look up scene objects again
        // after each active scene change.
        DontDestroyOnLoad(gameObject);

        SceneManager.activeSceneChanged += Refresh;
    }

    private void OnDestroy()
    {
        // Unsubscribing here stops a destroyed manager from still handling scene changes.
        SceneManager.activeSceneChanged -= Refresh;
    }
    #endregion
    void Start()
    {
    }

    public PlayerController player1;
    public PlayerController player2;
    public GameObject endScreen;
    public List<RoomObject> allObjects;
    [SerializeField] UIController uiController;

    public int CurrentJoy { get => _currentJoy; set => _currentJoy = value; }
    int _currentJoy = 0;
    int baseJoy;
    GameState currentState;
    public enum GameState
    {
        MainMenu, Game, EndScreen
    }
    /// <summary>
    /// Runs every time this object becomes active, so reactivating it, as MainScreenController
    /// does, starts a fresh round.
    /// </summary>
    void OnEnable()
    {
        InitGame();
    }

    private void InitGame()
    {
        // The state is MainMenu only briefly, because StartGame runs immediately and sets it to
        // Game.
        currentState = GameState.MainMenu;
        uiController.gameObject.SetActive(false);
        StartGame();
    }

    void Refresh (Scene previous, Scene next)
    {
        Debug.Log("refreshGameManager");
        // The listed objects belonged to the previous scene, so the spawner must register the new
        // scene's objects again.
        allObjects.Clear();
        // These lookups need objects named exactly Player1 and Player2, plus a Canvas with
        // RestartScreen and UI children.
        player1 = GameObject.Find("Player1").GetComponent<PlayerController>();
        player2 = GameObject.Find("Player2").GetComponent<PlayerController>();
        endScreen = GameObject.Find("Canvas").transform.Find("RestartScreen").gameObject;
        uiController = GameObject.Find("Canvas").transform.Find("UI").GetComponent<UIController>();

    }


    private void StartGame()
    {
        Debug.Log("<color=green>start game</color>");
        uiController.gameObject.SetActive(true);
        currentState = GameState.Game;
        _currentJoy = 0;
        AudioManager.instance.PlayGameMusic();
    }

    public void RefreshJoyScore()
    {
        int oldJoy = CurrentJoy;
        int newJoy = baseJoy;


        // Each liked object adds one, plus one more on a joyful spot, and each unliked object
        // subtracts one; e.g. one placed liked object, one unplaced liked object and one unliked
        // object give 2 + 1 - 1 = 2.
        foreach (RoomObject obj in allObjects)
        {
            if (obj.Joy_1 > 0 || obj.Joy_2 > 0)
            {
                Debug.Log($"{obj.name} has joy! {obj.Joy_1} {obj.Joy_2}");

                newJoy+=1;
                if (obj.joyPlacement)
                {
                    newJoy++;
                }
            }
            else
            {
                newJoy--;
            }
        }
        Debug.Log("It seems the Joy is. " + newJoy);
        CurrentJoy = newJoy;
        // An unchanged score plays neither sound.
        if (CurrentJoy > oldJoy)
        {
            AudioManager.instance.PlaySparkJoySound();
        }
        if (CurrentJoy < oldJoy)
        {
            AudioManager.instance.PlayBadSparkSound();
        }
    }



    public void CheckForFinish()
    {
        if (player1.isFinished && player2.isFinished)
        {
            StartCoroutine(CheckForFinishRoutine());
        }
    }

    IEnumerator CheckForFinishRoutine()
    {
        // Both players must stay finished through two seconds of frames; if one becomes unfinished
        // after one second, the routine exits and the end screen never appears.
        float countdown = 2f;
        while (countdown > 0)
        {
            yield return null;
            countdown -= Time.deltaTime;
            if (! player1.isFinished || ! player2.isFinished)
            {
                yield break;
            }
        }
        player1.enabled = false;
        player2.enabled = false;
        endScreen.SetActive(true);
    }
}
