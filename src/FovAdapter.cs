/*
 * Widens or narrows the attached camera's vertical field of view to match the screen's
 * height-to-width ratio against a 1280x720 design.
 */
using UnityEngine;

/// <summary>
/// 自适应
/// 如果在其他机型上（屏幕相差较大）有问题，可以改下判断条件
/// </summary>
public class FovAdapter : MonoBehaviour
{
    void Start ()
    {
        int targetWidth = 1280;//你做UI时候满屏时的目标分辨率
        int targetHeight = 720;//你做UI时候满屏时的目标分辨率

        //计算以上目标分辨率的宽高比例
        float target = targetHeight * 1.0f / targetWidth;

        //计算当前运行手机的宽高比例
        float phone = Screen.height * 1.0f / Screen.width;

        //计算公式，具体为什么这么计算，如果想弄清楚，大脑需要开启，自己推理下就明白
        Camera c = GetComponent<Camera>();
        // Scales the field of view by the ratio difference: with 720/1280 = 0.5625 as target, a
        // 2340x1080 screen gives 0.4615, so a field of view of 60 becomes 60 + 60 × (−0.101) ≈
        // 53.9.
        c.fieldOfView = c.fieldOfView + c.fieldOfView * (phone - target);
    }
}
