/*
 * Computes points on a quadratic Bézier curve from three control points, one at a time or as an
 * evenly stepped array, and the slope and intercept of a line through two points. It also holds a
 * base behaviour whose per-frame hook runs only while one static flag, shared by every subclass,
 * is true.
 */
using UnityEngine;

public class BMath
{
    //获取二阶贝塞尔曲线上一点
    public static Vector3 GetBezierPoint(Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float px = CalculateQuadSpline(p1.x, p2.x, p3.x, t);
        float py = CalculateQuadSpline(p1.y, p2.y, p3.y, t);
        float pz = CalculateQuadSpline(p1.z, p2.z, p3.z, t);

        return new Vector3(px, py, pz);
    }
    //获取二阶贝塞尔曲线上一点
    public static Vector2 GetBezierPoint(Vector2 p1, Vector2 p2, Vector2 p3, float t)
    {
        float px = CalculateQuadSpline(p1.x, p2.x, p3.x, t);
        float py = CalculateQuadSpline(p1.y, p2.y, p3.y, t);

        return new Vector2(px, py);
    }

    //获取一整条二阶贝塞尔曲线上的点
    public static Vector3[] GetBezierPoints(Vector3 p1, Vector3 p2, Vector3 p3, int detailCount)
    {
        // The array holds detailCount + 1 points, so both ends are included; for detailCount 4, t
        // runs 0, 0.25, 0.5, 0.75, 1.
        Vector3[] points = new Vector3[detailCount + 1];

        float step = 1.0f / detailCount;
        float t = 0.0f;

        for(int i = 0;i <= detailCount; i++)
        {
            float px = CalculateQuadSpline(p1.x, p2.x, p3.x, t);
            float py = CalculateQuadSpline(p1.y, p2.y, p3.y, t);
            float pz = CalculateQuadSpline(p1.z, p2.z, p3.z, t);

            points[i] = new Vector3(px, py, pz);
            t += step;
        }

        return points;
    }

    //获取一整条二阶贝塞尔曲线上的点
    public static Vector2[] GetBezierPoints(Vector2 p1, Vector2 p2, Vector2 p3, int detailCount)
    {
        Vector2[] points = new Vector2[detailCount + 1];

        float step = 1.0f / detailCount;
        float t = 0.0f;

        for (int i = 0; i <= detailCount; i++)
        {
            float px = CalculateQuadSpline(p1.x, p2.x, p3.x, t);
            float py = CalculateQuadSpline(p1.y, p2.y, p3.y, t);

            points[i] = new Vector2(px, py);
            t += step;
        }

        return points;
    }

    //二阶贝塞尔曲线计算公式
    static float CalculateQuadSpline(float z0, float z1, float z2, float t)
    {
        float z = 0;

        // The weights (1-t)², 2t(1-t) and t² sum to 1; with z0 0, z1 4, z2 0 and t 0.5 this gives
        // 0 + 2 + 0 = 2, and t of 0 or 1 returns z0 or z2.
        float r0 = (float)((1d - t) * (1d - t) * z0);
        float r1 = (float)(2d * t * (1f - t) * z1);
        float r2 = (float)(t * t * z2);

        z = r0 + r1 + r2;

        return z;
    }

    public class KB
    {
        public float k;  //y = kx + b
        public float b;

        public KB(float x1, float y1, float x2, float y2)
        {
            // Through (0,1) and (2,5): k = 4 / 2 = 2, then b = 1 - 2·0 = 1.
            k = (y2 - y1) / (x2 - x1);
            b = y1 - k * x1;
        }
    }
}

public class BMonoBehaviour : MonoBehaviour
{
    //不能用 GameObject.SetActive(false) ，因为 Update(),OnEnable(),OnDisable() 等无法执行
    //PS:Start(),Awake()的执行都被调用在 Update() 之后，所以也不会执行
    public static bool canUpdate = true;

    void Update()
    {
        if(canUpdate)
        {
            BUpdate();
        }
    }
    /// <summary>
    /// Subclasses put per-frame work here instead of in Update, so the flag check applies to them.
    /// </summary>
    protected virtual void BUpdate()
    {

    }
}
