// Stand-in for the QR scanner plugin's QRCodeDecodeController: runs the camera through its device controller; the stand-in camera sees no codes, so a decoded text comes only from FeedDecodedText (a test or the host), which raises onQRScanFinished once until Reset.
using QRCode;
using UnityEngine;

public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);

    public event QRScanFinished onQRScanFinished;

    public DeviceCameraController e_DeviceController;

    bool working;
    bool decoded;

    void Start()
    {
        StartWork();
    }

    public void StartWork()
    {
        if (e_DeviceController == null)
        {
            e_DeviceController = gameObject.AddComponent<DeviceCameraController>();
        }
        e_DeviceController.StartWork();
        working = true;
    }

    public void StopWork()
    {
        working = false;
        if (e_DeviceController != null)
        {
            e_DeviceController.StopWork();
        }
    }

    public void Reset()
    {
        decoded = false;
    }

    // Hands a decoded text to the scanner; it reaches onQRScanFinished only while the scanner works and has not answered since the last Reset.
    public bool FeedDecodedText(string text)
    {
        if (!working || decoded || string.IsNullOrEmpty(text))
        {
            return false;
        }
        decoded = true;
        if (onQRScanFinished != null)
        {
            onQRScanFinished(text);
        }
        return true;
    }
}
