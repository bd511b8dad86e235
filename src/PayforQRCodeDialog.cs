/*
 * Shows a payment dialog with a QR code. InitDialogAlert plays a sound, instantiates the prefab
 * under the first CanvasScaler found, copies the money, number and image references from the
 * prefab's own PayforQRCodeDialog, then scales it up from zero over half a second. The QR image is
 * built from Lastresult: ZXing encodes it into a 256 by 256 texture, and its inner 190 by 190
 * pixels are copied out. Update rebuilds the image every frame while Lastresult is non-empty.
 */
using UnityEngine;
using ZXing.QrCode;
using UnityEngine.UI;
using DG.Tweening;

public class PayforQRCodeDialog : MonoBehaviour
{

    public Transform dialog;
    public Text money;
    public Text number;
    public RawImage mQRCode;

    private Transform contentTrans;
    public GameObject contentGameObject;

    private Texture2D encoded;

    public string Lastresult = string.Empty;

    public GameObject InitDialogAlert(Object prefab, string lastresult, string money, string number)
    {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/Pay/PayBarCode"), false);
        CanvasScaler canvasScaler = FindObjectOfType<CanvasScaler>();
        SetupDialog(canvasScaler, prefab, lastresult,money ,number);
        return contentGameObject;
    }

    public void Dismiss()
    {
        Destroy(gameObject);
    }

	private void SetupDialog (CanvasScaler canvasScaler, Object prefab, string lastresult, string money, string number)
    {
        contentGameObject = Instantiate (prefab) as GameObject;
		contentTrans = contentGameObject.transform;
        contentTrans.SetParent (canvasScaler.transform);
        contentTrans.localPosition = Vector3.zero;
        contentTrans.localScale = Vector3.zero;
        contentTrans.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        Lastresult = contentGameObject.GetComponent<PayforQRCodeDialog>().Lastresult;
 
        encoded = new Texture2D(256, 256);
        Lastresult = lastresult;

        // Update is called directly so the QR image shows at once. It reads mQRCode from
        // contentGameObject, so contentGameObject must already be assigned here.
        Update();

        if (!dialog)
            dialog = contentTrans;
        dialog.localScale = Vector3.zero;
        this.money = contentGameObject.GetComponent<PayforQRCodeDialog>().money;
        this.number = contentGameObject.GetComponent<PayforQRCodeDialog>().number;

        if(!string.IsNullOrEmpty(money))
        {
            this.money.gameObject.SetActive(true);
            this.money.text = money;
        }

        if(!string.IsNullOrEmpty(number))
        {
            this.number.gameObject.SetActive(true);
            this.number.text = number;
        }




        // Animates from the zero scale set above to full size over 0.5 seconds; with a single loop
        // the yoyo never plays in reverse.
        contentTrans.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetLoops(1, LoopType.Yoyo);

    }

	void Update()
    {
        // With an empty Lastresult nothing is encoded, so no texture exists until SetupDialog
        // stores a value.
        if (string.Empty.Equals(Lastresult))
        {
            return;
        }
        if (Lastresult != null)
        {
                var color32 = Encode(Lastresult, encoded.width, encoded.height);

                encoded.SetPixels32(color32);
                encoded.Apply();
                var qrTexture = new Texture2D(190, 190);
                // GetPixels(32, 32, 190, 190) takes a 190-pixel square starting 32 pixels in,
                // trimming the outer margin; 32 + 190 = 222 stays within the 256-pixel source.
                qrTexture.SetPixels(encoded.GetPixels(32, 32, 190, 190));
                qrTexture.Apply();


                mQRCode = contentGameObject.GetComponent<PayforQRCodeDialog>().mQRCode;
                mQRCode.texture = qrTexture;
        }
    }

	void OnGUI()
    {
    }

    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new ZXing.BarcodeWriter
        {
            Format = ZXing.BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width =  width
            }
        };
        return writer.Write(textForEncoding);
    }

    public void ExitButtonClick()
    {
        Dismiss();
    }
}
