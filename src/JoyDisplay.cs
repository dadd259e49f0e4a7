/*
 * Shows a heart for the held object's joy value. The heart is hidden at zero or below, plays at
 * normal speed above zero up to one, and plays fast above one.
 */
using DoodleStudio95;
using UnityEngine;

public class JoyDisplay : MonoBehaviour
{
    public DoodleAnimator animatedHeart;

    public float normalHeartSpeed = 1;
    public float fastHeartSpeed = 2.5f;



    void Start()
    {
        // Hidden at start, so nothing shows until a grab reports positive joy.
        animatedHeart.gameObject.SetActive(false);
    }

    public void DisplayJoyForValue(float value)
    {
        if (animatedHeart)
        {
            if (value > 0)
            {
                animatedHeart.gameObject.SetActive(true);
                if (value > 1)
                {
                    animatedHeart.speed = fastHeartSpeed;
                }
                else
                {
                    animatedHeart.speed = normalHeartSpeed;
                }

            }
            else
            {
                animatedHeart.gameObject.SetActive(false);
            }
        }
    }
}
