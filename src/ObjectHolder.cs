/*
 * Lets a player carry one RoomObject. Pressing pick-up grabs the object half a unit ahead in the
 * last input direction, parents it to the player, enlarges it and shows that player's joy for it.
 * Releasing snaps it to the overlapping grid cell and resets its scale. While held, the object
 * rechecks its joy placement every frame, and every release asks GameManager to recount the score.
 */
using UnityEngine;

public class ObjectHolder : MonoBehaviour
{
    public JoyDisplay joyDisplay;
    public RoomObject currentObject;
    public bool isGrabbing;
    public float currentJoy;
    PlayerController myPlayer;
    PlayerActions playerActions;

    
    void Start()
    {
        myPlayer = GetComponent<PlayerController>();
        // The PlayerController must be on the same object, since its action set is read here once
        // and reused each frame.
        playerActions = myPlayer.Actions;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.DrawLine(transform.position, transform.position + myPlayer.lastInput.normalized, Color.yellow);
        if (currentObject != null)
        {
            // Lets joy particles and cell hover react while the object is carried.
            currentObject.CheckForJoyPlacement();
        }
        if (playerActions.PickUp.WasPressed)
        {
            GrabNow();
        }
        if (playerActions.PickUp.WasReleased)
        {
            ReleaseNow();
        }
    }

    public void GrabNow()
    {
        RoomObject grabbed = RoomGrid.TryGetObjectAtPosition(transform.position + (myPlayer.lastInput.normalized * .5f));
        if (grabbed != null)
        {
            if (AudioManager.instance)
            {
                AudioManager.instance.PlayGrabSound();
            }
            currentObject = grabbed;
            currentObject.transform.SetParent(transform);
            // The scale is multiplied here but set to exactly one on release, so objects are
            // assumed to start at unit scale.
            currentObject.transform.localScale *= 1.1f;

            // Player ids other than 1 or 2 leave currentJoy at its previous value.
            if(myPlayer.playerId == 1)
            {
                currentJoy = currentObject.Joy_1;
            }
            if (myPlayer.playerId == 2)
            {
                currentJoy = currentObject.Joy_2;
            }
            joyDisplay.DisplayJoyForValue(currentJoy);
        }
    }

    public void ReleaseNow()
    {
        if (currentObject != null)
        {
            if (AudioManager.instance)
            {
                AudioManager.instance.PlayDropSound();
            }
            currentObject.transform.SetParent(null);
            RoomGrid.SnapToOverlappingCell(currentObject);
            currentObject.transform.localScale = Vector3.one;

            currentObject.CheckForJoyPlacement();

            currentObject = null;
            currentJoy = 0;
            joyDisplay.DisplayJoyForValue(currentJoy);
        }

        // Runs even when nothing was held.
        if (GameManager.instance)
        {
            GameManager.instance.RefreshJoyScore();
        }
    }

    public void RefreshJoy()
    {

    }
}
