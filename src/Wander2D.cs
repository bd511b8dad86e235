/*
 * Moves the object along a wandering 2D path: each frame it travels at moveSpeed along a heading
 * whose turn rate drifts by random amounts. UI elements move through anchoredPosition, and other
 * objects move through world position. When the object crosses a bound, either the screen edges or
 * a box from limitCenter and limitSize, Wrap snaps the heading back inward and zeroes the turn
 * rate. OnDrawGizmos draws that box in the editor.
 */
using UnityEngine;

public class Wander2D : MonoBehaviour {

    public Vector2 limitCenter;
    public Vector2 limitSize;
    public float moveSpeed = 50f;
    public float angleSpeed = 20f;
    public float angleAddMax = 2f;
    public bool forward = true;
    public bool limitFullScreen = true;
    
    private float radian;
    private float radianAdd;

    private RectTransform rectTrans;
    private Transform trans;

    void Awake () {

        rectTrans = GetComponent<RectTransform>();
        trans = transform;
    }

    void Update () {

        // The heading in radians becomes a velocity: 0 moves along +x, and PI/2 moves along +y.
        Vector2 dir = new Vector2(Mathf.Cos (radian) * moveSpeed,Mathf.Sin (radian) * moveSpeed);

        if (rectTrans)
        {
            rectTrans.anchoredPosition += dir * Time.deltaTime;
        }
        else
        {
            trans.position += new Vector3(dir.x,dir.y, 0) * Time.deltaTime;
        }

        // Noise changes the turn rate, not the heading, so turns stay smooth; with the defaults
        // the rate changes by at most 20 per second and stays within 2 radians per second either
        // way.
        radianAdd += Random.Range(-angleSpeed,angleSpeed) * Time.deltaTime;
        radianAdd = Mathf.Clamp(radianAdd, -angleAddMax, angleAddMax);
        radian += radianAdd * Time.deltaTime;

        if (forward) {
            // Converts radians to degrees for the z rotation, so a heading of PI/2 faces 90
            // degrees.
            trans.localEulerAngles = new Vector3(0,0,radian*360/(2*Mathf.PI));
        }

        Wrap();
    }

    /// <summary>
    /// The four checks run in order without else, so past a corner the y check wins: beyond both
    /// the left and top edges, the heading ends at -PI/2 and points down.
    /// </summary>
    void Wrap () {

        if (rectTrans)
        {
            Vector2 p = rectTrans.anchoredPosition;

            if (limitFullScreen)
            {
                // Screen bounds are half the canvas-space screen size on each side of the anchored
                // origin.
                if (p.x < -BTool.ScreenSizeInCanvas.x * 0.5f)
                {
                    radian = 0;
                    radianAdd = 0;
                }
                if (p.x > BTool.ScreenSizeInCanvas.x * 0.5f)
                {
                    radian = Mathf.PI;
                    radianAdd = 0;
                }
                if (p.y < -BTool.ScreenSizeInCanvas.y * 0.5f)
                {
                    radian = Mathf.PI * 0.5f;
                    radianAdd = 0;
                }
                if (p.y > BTool.ScreenSizeInCanvas.y * 0.5f)
                {
                    radian = -Mathf.PI * 0.5f;
                    radianAdd = 0;
                }
            }
            else
            {
                if (p.x < limitCenter.x - limitSize.x*0.5f)
                {
                    radian = 0;
                    radianAdd = 0;
                }
                if (p.x > limitCenter.x + limitSize.x*0.5f)
                {
                    radian = Mathf.PI;
                    radianAdd = 0;
                }
                if (p.y < limitCenter.y - limitSize.y*0.5f)
                {
                    radian = Mathf.PI * 0.5f;
                    radianAdd = 0;
                }
                if (p.y > limitCenter.y + limitSize.y*0.5f)
                {
                    radian = -Mathf.PI*0.5f;
                    radianAdd = 0;
                }
            }
        }
        else
        {
            Vector2 tp = trans.position;

            if (limitFullScreen)
            {
                // From these checks, ScreenWorldSides[0] gives the left x, [2] the right x, [3]
                // the bottom y and [1] the top y.
                if (tp.x < BTool.ScreenWorldSides[0].x)
                {
                    radian = 0;
                    radianAdd = 0;
                }
                if (tp.x > BTool.ScreenWorldSides[2].x)
                {
                    radian = Mathf.PI;
                    radianAdd = 0;
                }
                if (tp.y < BTool.ScreenWorldSides[3].y)
                {
                    radian = Mathf.PI * 0.5f;
                    radianAdd = 0;
                }
                if (tp.y > BTool.ScreenWorldSides[1].y)
                {
                    radian = -Mathf.PI * 0.5f;
                    radianAdd = 0;
                }
            }
            else
            {
                if (tp.x < limitCenter.x - limitSize.x * 0.5f)
                {
                    radian = 0;
                    radianAdd = 0;
                }
                if (tp.x > limitCenter.x + limitSize.x * 0.5f)
                {
                    radian = Mathf.PI;
                    radianAdd = 0;
                }
                if (tp.y < limitCenter.y - limitSize.y * 0.5f)
                {
                    radian = Mathf.PI * 0.5f;
                    radianAdd = 0;
                }
                if (tp.y > limitCenter.y + limitSize.y * 0.5f)
                {
                    radian = -Mathf.PI * 0.5f;
                    radianAdd = 0;
                }
            }
        }
    }

    void OnDrawGizmos () {

        // A zero limitSize is filled with a default, 480 for UI elements or 5 otherwise; the
        // assignment persists and also sets the runtime bound.
        if (limitSize == Vector2.zero)
        {
            if (GetComponent<RectTransform>())
            {
                limitSize = new Vector2(480, 480);
            }
            else
            {
                limitSize = new Vector2(5, 5);
            }
        }

        if (limitFullScreen == false)
        {
            if (rectTrans == false)
            {
                rectTrans = GetComponent<RectTransform>();
            }

            if (rectTrans)
            {
                Gizmos.color = Color.green;

                // The box centre is shifted by half the canvas screen size and scaled by
                // CanvasScale before drawing.
                Vector3 p = limitCenter + new Vector2(BTool.ScreenSizeInCanvas.x * 0.5f, BTool.ScreenSizeInCanvas.y * 0.5f);

                Vector3 s = limitSize;

                Gizmos.DrawWireCube(p * BTool.CanvasScale, s * BTool.CanvasScale);
            }
            else
            {
                Gizmos.color = Color.green;

                Vector3 p = limitCenter;
                Vector3 s = limitSize;

                Gizmos.DrawWireCube(p, s);
            }
        }
    }
}
