// Stand-in for the QR scanner plugin's camera side (namespace QRCode): plays the phone's camera as a WebCamTexture while working.
using UnityEngine;

namespace QRCode
{
    public class DeviceCameraController : MonoBehaviour
    {
        public WebCamTexture cameraTexture { get; private set; }

        void Start()
        {
            StartWork();
        }

        public void StartWork()
        {
            if (cameraTexture == null)
            {
                cameraTexture = new WebCamTexture();
            }
            cameraTexture.Play();
        }

        public void StopWork()
        {
            if (cameraTexture != null)
            {
                cameraTexture.Stop();
            }
        }

        void OnDestroy()
        {
            StopWork();
        }
    }
}
