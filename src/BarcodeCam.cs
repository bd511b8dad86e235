/*
 * Renders a text string as a QR code into a 256 by 256 texture and shows it on a RawImage. Start
 * creates the texture and sets the text. Update re-encodes the text every frame while it is
 * non-null, copies the pixels in and uploads them.
 */
using UnityEngine;
using UnityEngine.UI;


using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class BarcodeCam : MonoBehaviour
{

    Texture2D encoded;
    string Lastresult;
    public RawImage ima;
    void Start()
    {

        encoded = new Texture2D(256, 256);
        Lastresult = "http://www.qq.com";
    }

    static private Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    void Update()
    {
        if (Lastresult != null)
        {
            // The encoder is sized from the texture, so SetPixels32 gets exactly width times
            // height colors.
            Color32[] encoded = Encode(Lastresult, this.encoded.width, this.encoded.height);
            this.encoded.SetPixels32(encoded);
            this.encoded.Apply();
            ima.texture = this.encoded;
        }
    }

    void OnGUI()
    {
    }
}
