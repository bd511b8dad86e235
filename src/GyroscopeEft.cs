/*
 * Tilts this object's rotation in response to how fast the device is turning. Start calls the
 * camera's LookAtTarget(true), records _origin and enables the gyroscope. Update then re-aims the
 * object from the current rotation rate, while FixedUpdate calls LookAtTarget(false). Both updates
 * do nothing on devices without a gyroscope.
 */
using UnityEngine;

public class GyroscopeEft : MonoBehaviour
{
    public ThirdPersonCamera thirdPersonCamera;
    private Gyroscope _gyro;
    private Vector3 _origin = Vector3.zero;

    [Range(0, 10)]
    public float offsetRangeX = 5f;
    [Range(0, 10)]
    public float offsetRangeY = 5f;

    void Start()
    {
        thirdPersonCamera.LookAtTarget(true);
        _origin = transform.eulerAngles;
        _gyro = Input.gyro;
        _gyro.enabled = true;
    }

    void Update()
    {
        if (!SystemInfo.supportsGyroscope)
        {
            return;
        }
        ChangeLook();
    }

    private void FixedUpdate()
    {
        if (!SystemInfo.supportsGyroscope)
        {
            return;
        }
        thirdPersonCamera.LookAtTarget(false);
    }

    /// <summary>
    /// The angle comes from the current rotation rate and is not accumulated, so once the device
    /// stops turning the rotation returns to the _origin values.
    /// </summary>
    private void ChangeLook()
    {
        float x = _gyro.rotationRateUnbiased.x;
        x = x > 1 ? 1 : x;
        // Clamping limits the tilt to at most offsetRangeX either way; a rate of 2.3 is clamped to
        // 1, giving _origin.x − 5 with the default range.
        x = x < -1 ? -1 : x;

        float y = _gyro.rotationRateUnbiased.y;
        y = y > 1 ? 1 : y;
        y = y < -1 ? -1 : y;

        // The rates are negated so the view tilts against the device's motion; z is never offset.
        transform.eulerAngles = new Vector3(_origin.x + -x * offsetRangeX, _origin.y + -y * offsetRangeY, _origin.z);
    }
}
