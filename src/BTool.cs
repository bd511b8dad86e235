using UnityEngine;

/*
 * Screen measures for UI code: the screen's size in canvas units, the canvas's scale, and the
 * screen's sides in world space (left, top, right, bottom), read from the scene's canvas and
 * main camera.
 */
public static class BTool
{
    //画布缩放
    public static float CanvasScale
    {
        get
        {
            Canvas canvas = Object.FindObjectOfType<Canvas>();
            return canvas == null ? 1f : canvas.transform.localScale.x;
        }
    }

    //屏幕在画布中的大小
    public static Vector2 ScreenSizeInCanvas
    {
        get { return new Vector2(Screen.width, Screen.height) / CanvasScale; }
    }

    //屏幕四边的世界坐标：左、上、右、下
    public static Vector3[] ScreenWorldSides
    {
        get
        {
            Camera cam = Camera.main;
            float z = cam == null ? 0f : -cam.transform.position.z;
            Vector3 min = cam == null ? Vector3.zero : cam.ScreenToWorldPoint(new Vector3(0, 0, z));
            Vector3 max = cam == null ? new Vector3(Screen.width, Screen.height) : cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, z));
            return new Vector3[] { new Vector3(min.x, 0), new Vector3(0, max.y), new Vector3(max.x, 0), new Vector3(0, min.y) };
        }
    }
}
