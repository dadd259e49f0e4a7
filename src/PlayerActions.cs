using InControl;

// This class defines our game actions.

public class PlayerActions : PlayerActionSet
{
    // These are our game's available actions which we also call "controls" here.
    public PlayerAction Left;        
    public PlayerAction Right;
    public PlayerAction Up;             
    public PlayerAction Down;
    public PlayerAction PickUp;
    public PlayerAction Sit;

    // A two-axis action built from the four directional actions above,
    // usable as a single vector-value action.
    public PlayerTwoAxisAction Move;

    public PlayerActions()
    {
        Left = CreatePlayerAction("Move Left");
        Right = CreatePlayerAction("Move Right");
        Up = CreatePlayerAction("Move Up");
        Down = CreatePlayerAction("Move Down");
        PickUp = CreatePlayerAction("Pick Up");
        Sit = CreatePlayerAction("Sit");
        // Argument order is negative x, positive x, negative y, positive y; swapping them would
        // invert the controls.
        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
    }
}
