using UnityEngine;

/// <summary>
/// Letterboxes or pillarboxes the camera to a 4:3 view, computed once at Start, so later window
/// resizes aren't followed.
/// </summary>
public class ForceAspect : MonoBehaviour
{
    private void Start()
    {
        float targetaspect = 4.0f / 3.0f;
        float windowaspect = (float)Screen.width / Screen.height;
        // Below 1 the window is narrower than 4:3; e.g. 1280x1024 gives 1.25 / 1.333 = 0.9375, an
        // 93.75% tall view, so bars go at the top and bottom.
        float scaleheight = windowaspect / targetaspect;
        Camera camera = GetComponent<Camera>();
        
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else
        {
            // At 16:9 scaleheight is 1.333, so the view keeps 75% of the width and 12.5% bars go
            // on each side.
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }
    }

    private void Update()
    {
        
    }
}
