/*
 * Movable room item carrying per-player joy values, taken from a loaded RoomObjectInfo asset when
 * there is one and otherwise from values set by SetJoy. CheckForJoyPlacement runs on stacking, on
 * release and every frame while the object is held. It tracks which grid cell the object is over,
 * notifies cells as the object enters and leaves them, and starts or stops particles at a spot
 * joyful for it. Containers hide and show the object through ShowHide.
 */
using System;
using UnityEngine;

//A RoomObject represents an object that randomly appears in the room for the player to organize (or not)
[RequireComponent(typeof(Collider2D))]
public class RoomObject : GridCellOccupant
{
    protected Collider2D collider;
    protected RoomObjectInfo info;
    public float Joy_1
    {
        get
        {
            // The asset wins whenever present, so SetJoy has no visible effect on an object that
            // has loaded one.
            if(info)
                return info.joy_1;
            return _joy1;
        }
    }
    public float Joy_2
    {
        get
        {
            if (info)
                return info.joy_2;
            return _joy2;
        }
    }

    public void SetJoy(int playerNumber, float newJoy)
    {
        // Numbers of one or less set player one and two or more set player two, with values
        // clamped, e.g. SetJoy(2, 3) stores 1.
        if(playerNumber <= 1)
        {
            _joy1 = Mathf.Clamp(newJoy, 0, 1);
        }
        if (playerNumber >= 2)
        {
            _joy2 = Mathf.Clamp(newJoy, 0, 1);
        }
        // Only the asset pending for Awake is cleared; an info already loaded still feeds the
        // getters.
        loadInfo = null;
    }


    protected SpriteRenderer shadowSprite;
    protected GridCell hovering;
    public bool joyPlacement;
    public ParticleSystem joyParticles;
    public Action DropMe;
    public RoomObjectInfo loadInfo;
    public SpriteRenderer spriteRend;
    float _joy1;
    float _joy2;
    public ObjectType type;

    private bool initialized;

    void Awake()
    {
        // Fills the collider reference first; LoadObjectData repeats the check for calls made
        // before Awake.
        Initialize();
        if(loadInfo != null)
        {
            LoadObjectData(loadInfo);
        }
        Transform shadow = transform.Find("Shadow");
        if (shadow)
        {
            shadowSprite = shadow.GetComponent<SpriteRenderer>();
        }
    }

    private void Initialize()
    {
        if (initialized) return;
        collider = GetComponent<Collider2D>();
        initialized = true;
    }

    public void CheckForJoyPlacement()
    {
        var hoverCheck = RoomGrid.GetOverlappingCell(transform.position);
        if(hoverCheck != hovering)
        {
            // The new cell is told first, then the old cell is cleared with null.
            if(hoverCheck != null)
            {
                hoverCheck.SetHovering(this);
            }
            if(hovering != null)
            {
                hovering.SetHovering(null);
            }
            hovering = hoverCheck;
        }
        // Outside the grid there is no cell under the object, so no joyful spot either.
        var isJoyful = hoverCheck != null && hoverCheck.IsJoyfulSpotFor(this);
        // Particles change only on a transition, so calling this every frame doesn't restart them.
        if (isJoyful && !joyPlacement)
        {
            if (joyParticles)
            {
                joyParticles.Play();
            }
            joyPlacement = true;
        }
        else if(! isJoyful && joyPlacement)
        {
            if (joyParticles)
            {
                joyParticles.Stop();
            }
            joyPlacement = false;
        }
    }

    public void LoadObjectData(RoomObjectInfo asset)
    {
        if (asset == null) return; 
        if(! initialized)
        {
            Initialize();
        }
        spriteRend.sprite = asset.sprite;
        info = asset;
        Debug.Log("NEW INFO FOR OBJECT " + name);
    }

    public void ShowHide(bool isEnabled)
    {
        // Hiding turns off the collider and the optional shadow too, not just the sprite.
        collider.enabled = isEnabled;
        spriteRend.enabled = isEnabled;
        if (shadowSprite)
        {
            shadowSprite.enabled = isEnabled;
        }
    }

    public void MoveOccupantToOnTopOfThis(RoomObject other)
    {
        if(gameObject != null && other != null && other.transform != null)
        {
            // Keeps x and y of the object below and offsets half a unit along negative z.
            other.transform.position = transform.position + (Vector3.back * .5f);
        }
    }

    public void ForceDrop()
    {
        Debug.Log("Drop Me");
        // Does nothing when no handler is subscribed.
        DropMe?.Invoke();
    }

    public override bool CanBeMoved()
    {
        return true;
    }
}
