/*
 * Captures a centred 299x299 still from the QR controller's live camera texture, encodes it as
 * JPEG and uploads it for recognition. The upload callback clears the busy flag and timer and then
 * takes one of three paths. If the server forces a stop, it shows an ARError popup with the
 * captured photo, and the popup's retry action destroys it. Otherwise the first recognised item
 * goes to mARResultCallBack as (productId, goodsId), or an empty list sends the user to the scan
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class ARCodeManager : MonoBehaviour
{

    [HideInInspector]
    private bool mIsDoingAR = false;

    #region public params
    public QRCodeDecodeController m_qrController;
    
    /// <summary>
    /// 识别成功回调(productId，goodsId)
    /// </summary>
    public System.Action<int, int> mARResultCallBack;
    #endregion

    private float mtime = 0f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        
    }

    //点击拍摄
    public void TakePhotoClick()
    {
        // The busy flag is raised here and cleared in two places: the upload callback and the
        // popup's retry action.
        mIsDoingAR = true;

        WebCamTexture wct = m_qrController.e_DeviceController.cameraTexture;


        Texture2D photo = new Texture2D(299, 299);
        // The offsets centre the crop using integer division. For a 640x480 frame, startX =
        // (640-299)/2 = 170 and startY = (480-299)/2 = 90. A side shorter than 299 makes its
        // offset negative.
        int startX = (wct.width - 299) / 2;
        int startY = (wct.height - 299) / 2;
        photo.SetPixels(wct.GetPixels(startX, startY, 299, 299));
        // Apply commits the copied pixels, so the same texture can later be shown as the popup's
        // sprite.
        photo.Apply();

        //将图片数据转化为byte[]  
        byte[] jpgByte = photo.EncodeToJPG();

        QRScanModel.UploadARImage(jpgByte, (listBean, dataString, errorBean) =>
        {
            mtime = 0;
            mIsDoingAR = false;
            // A non-null error skips every branch below, so a failed upload only resets the flag
            // and timer above.
            if (errorBean == null)
            {
                if (listBean.isForceStop)     //返回强制关闭
                {
                    var prefab = Resources.Load("Prefabs/ARError");
                    GameObject go = Instantiate(prefab) as GameObject;
                    Transform trans = go.transform;

                    //添加回调方法
                    ARError mARError = go.GetComponent<ARError>();
                    mARError.action = (Button bt) =>
                    {
                        Debug.Log("继续尝试" );
                        GameObject.Destroy(go);
                        mIsDoingAR = false;
                        mtime = 0;
                    };

                    //设置显示图片
                    Sprite sprite = Sprite.Create(photo, new Rect(0, 0, 299, 299), new Vector2(0.5f, 0.5f));
                    // The sprite covers the whole 299x299 photo with a centred pivot, so the popup
                    // shows exactly the frame that was sent.
                    mARError.SetImage(sprite);


                    // The popup is instantiated without a parent, so only its local position and
                    // scale are reset here.
                    trans.localPosition = Vector3.zero;
                    trans.localScale = Vector3.one;
                    PlayerPrefs.SetInt("KeyMainStartARMode", 1);

                }
                else
                {
                //获取数组中的物品
                if (listBean.list.Count > 0)
                {
                    // Only the first entry is used, and any further candidates are ignored.
                    ARResultBean reBean = listBean.list[0];
                    mARResultCallBack(reBean.productId, reBean.goodsId);
                }
                else
                {
                    SceneStateCtrl.instance.ShowScanScene(null);
                }
                }
            }
            
        });


    }

}
