/*
 * Eases mCamera toward mWatchPos's position and facing after LookAtTarget is called. While
 * mMoveToPos is set, each FixedUpdate either lerps both toward the target or, for a quick request,
 * snaps once. It then rechecks whether the camera is still more than 0.002 away. Both transforms
 * must be assigned.
 */
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour
{
    /// <summary>
    /// 观察对象的位置
    /// </summary>
    public Transform mWatchPos;

    /// <summary>
    /// 摄像机
    /// </summary>
    public Transform mCamera;

    /// <summary>
    /// 移动目的地
    /// </summary>
    private bool mMoveToPos = false;

    /// <summary>
    /// 移动速度（由慢变快的系数）
    /// </summary>
    public float mSmoothSpeed = 3;

    /// <summary>
    /// 是否摄像机快速变位
    /// </summary>
    private bool mQuickSwitch = false;

    // Use this for initialization
    void Start()
    {
    }

    private void FixedUpdate()
    {
        if (mMoveToPos)
        {
            MoveToWatchPos();
        }
    }

    /// <summary>
    /// 执行移动
    /// </summary>
    private void MoveToWatchPos()
    {
        if (!mQuickSwitch)
        {
            // With fixedDeltaTime 0.02 and speed 3, each step closes 6% of the remaining gap, so
            // motion slows as it nears.
            mCamera.position = Vector3.Lerp(mCamera.position, mWatchPos.position, Time.fixedDeltaTime * mSmoothSpeed);
            mCamera.forward = Vector3.Lerp(mCamera.forward, mWatchPos.forward, Time.fixedDeltaTime * mSmoothSpeed);
        }
        else
        {
            mCamera.position = mWatchPos.position;
            mCamera.forward = mWatchPos.forward;
            // A quick request is used up by one snap.
            mQuickSwitch = false;
        }

        mMoveToPos = IsNeedToMove();
    }

    /// <summary>
    /// 是否需要继续移动
    /// </summary>
    /// <returns></returns>
    private bool IsNeedToMove()
    {
        // Both the position gap and the gap between the forward vectors must fall under 0.002 to
        // stop.
        if (Vector3.Distance(mCamera.position, mWatchPos.position) < 0.002 && Vector3.Distance(mCamera.forward, mWatchPos.forward) < 0.002)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 执行查看任务
    /// </summary>
    public void LookAtTarget(bool quick = false)
    {
        // If the camera is already within tolerance nothing moves, even when quick is requested.
        mMoveToPos = IsNeedToMove();
        mQuickSwitch = quick;
    }
}
