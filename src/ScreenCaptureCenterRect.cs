/*
 * Computes a capture rectangle from a Size and Offset given in a 960x640 layout, scaled to the
 * screen with its longer side capped at 1024. GetCaptureRect uses the last instance to wake; with
 * none it returns the full screen.
 */
using UnityEngine;

public class ScreenCaptureCenterRect : MonoBehaviour
{
    public Vector2 Size;
    public Vector2 Offset;

    const int kBaseScreenWidth = 960;
    const int kBaseScreenHeight = 640;

    static ScreenCaptureCenterRect sInstance;

    public ScreenCaptureCenterRect Instance
    {
        get { return sInstance; }
    }

    public static Rect GetCaptureRect()
    {
        if (sInstance)
        {
            return sInstance.GetNormalRect();
        }

        return new Rect(0, 0, Screen.width, Screen.height);
    }

    void Awake()
    {
        sInstance = this;
    }

    /// <summary>
    /// Example: on a 2048x1536 screen, x = 1024 and y = 768, giving scales of about 1.067 and 1.2;
    /// Size (480, 320) with zero Offset gives Rect(256, 192, 512, 384).
    /// </summary>
    Rect GetNormalRect()
    {
        float x, y;
        if (Screen.width > Screen.height)
        {
            x = Mathf.Min(Screen.width, 1024);
            y = x * Screen.height / (float)Screen.width;
        }
        else
        {
            y = Mathf.Min(Screen.height, 1024);
            x = y * Screen.width / (float)Screen.height;
        }

        // screen scale
        float scrxScale = x / kBaseScreenWidth;
        float scryScale = y / kBaseScreenHeight;

        // rect in center
        float rx = ((kBaseScreenWidth - Size.x) / 2 + Offset.x) * scrxScale;
        float ry = ((kBaseScreenHeight - Size.y) / 2 + Offset.y) * scryScale;
        float width = Size.x * scrxScale;
        float height = Size.y * scryScale;

        return new Rect(rx, ry, width, height);
    }
}
