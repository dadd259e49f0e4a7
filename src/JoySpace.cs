/*
 * Container that marks a home for one ObjectType: an object whose type matches counts as joyfully
 * placed here. SetType, called after spawning, picks the sprite for that type. Unlike the base
 * container, placing an object keeps it visible, and removing it only re-centres it without an
 * animation trigger.
 */
using DoodleStudio95;
using UnityEngine;

public class JoySpace : Container
{
    public ObjectType desiredObject;
    public DoodleAnimator spriteRenderer;
    public DoodleAnimationFile bookSprite;
    public DoodleAnimationFile clothingSprite;
    public DoodleAnimationFile miscSprite;
    public DoodleAnimationFile paperSprite;
    public DoodleAnimationFile sentimentalSprite;

    public void SetType(ObjectType type)
    {
        desiredObject = type;
        // Resetting to Default first means a space later set to another type doesn't keep the
        // Carpet layer that MISC applies.
        spriteRenderer.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        switch (type)
        {
            case ObjectType.BOOK:
                spriteRenderer.File = bookSprite;
                return;
            case ObjectType.CLOTHING:
                spriteRenderer.File = clothingSprite;
                return;
            case ObjectType.MISC:
                spriteRenderer.GetComponent<SpriteRenderer>().sortingLayerName = "Carpet";
                spriteRenderer.File = miscSprite;
                return;
            case ObjectType.PAPER:
                spriteRenderer.File = paperSprite;
                return;
            case ObjectType.SENTIMENTAL:
                spriteRenderer.File = sentimentalSprite;
                return;
            // Any other value leaves the current sprite file in place.
            default:
                return;
        }
    }

    public override void PlaceObjectInContainer(RoomObject obj)
    {
        obj.transform.position = transform.position;
        if (anim)
        {
            anim.SetTrigger("add");
        }
    }

    public override void RemoveObjectFromContainer(RoomObject obj)
    {
        obj.transform.position = transform.position;
    }

    public override bool IsJoyfulSpotFor(RoomObject obj)
    {
        // Only the type is compared, so any object of the desired type counts, whichever player
        // likes it.
        return obj.type == desiredObject;
    }
}
