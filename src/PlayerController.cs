using InControl;
using UnityEngine;

/// <summary>
/// One player: moves with its keys and sits down or stands up to say it has finished.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public int playerId = 1;
    public float speed = 3;
    public bool isFinished;
    // The last direction moved in, which ObjectHolder probes; it starts facing up, into the room.
    public Vector3 lastInput = Vector3.up;

    public PlayerActions Actions { get; private set; }

    void Awake()
    {
        bool first = playerId == 1;
        Actions = new PlayerActions();
        Actions.Up.AddDefaultBinding(first ? Key.W : Key.UpArrow);
        Actions.Left.AddDefaultBinding(first ? Key.A : Key.LeftArrow);
        Actions.Down.AddDefaultBinding(first ? Key.S : Key.DownArrow);
        Actions.Right.AddDefaultBinding(first ? Key.D : Key.RightArrow);
        Actions.PickUp.AddDefaultBinding(first ? Key.Space : Key.Return);
        Actions.Sit.AddDefaultBinding(first ? Key.LeftShift : Key.RightShift);
    }

    void Update()
    {
        Vector2 move = Actions.Move.Value;
        transform.position += (Vector3)move * speed * Time.deltaTime;
        if (move.x != 0 || move.y != 0)
        {
            lastInput = move;
        }
        if (Actions.Sit.WasPressed)
        {
            ToggleIsFinished();
        }
    }

    /// <summary>
    /// Both the menu and, once it runs, the game check whether both players have finished.
    /// </summary>
    public void ToggleIsFinished()
    {
        isFinished = !isFinished;
        if (MainScreenController.instance)
        {
            MainScreenController.instance.CheckForFinish();
        }
        if (GameManager.instance)
        {
            GameManager.instance.CheckForFinish();
        }
    }
}
